using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Construct;
using Construct.Model;
using Construct.Models;
using Survival.Controllers;
using UnityEngine;

namespace Containers.Models.Storage
{
    /// <summary>
    /// The raft: the sections built on it, saved and loaded through the data service (the raft of
    /// the tutorial under its own key). Its station sections are the stations of StationManager.
    /// </summary>
    public class Builder
    {
        private const string Key = "Raft.Sections";
        private const string TutorialKey = "Raft.Tutorial";

        [Serializable]
        private class Raft
        {
            public List<Section> Sections = new List<Section>();
        }

        private readonly IDataService _dataService;
        private readonly StationManager _stationManager;
        private List<Section> _sections = new List<Section>();

        public Builder(IDataService dataService, StationManager stationManager)
        {
            _dataService = dataService;
            _stationManager = stationManager;
        }

        public IEnumerable<Section> Sections => _sections;

        public void Create(Section section, Construction construction)
        {
            section.Element = construction.Uid;
            _sections.Add(section);
            _stationManager.Add(section);
        }

        /// <summary>
        /// Builds the construction on the centre level of the free ground section (see
        /// GetFreeSectionAir).
        /// </summary>
        public void Build(Construction construction)
        {
            var ground = FreeGround(Air.Ground, Air.Center);
            Create(new Section {Uid = Guid.NewGuid().ToString(), Orientation = Air.Center, Position = ground.Position, X = ground.X, Y = ground.Y}, construction);
        }

        /// <summary>
        /// True when at least count sections of the element are built.
        /// </summary>
        public bool IsBuild(string element, int count)
        {
            return _sections.Count(s => s.Element == element) >= count;
        }

        /// <summary>
        /// Position of the first section on the ground level that has nothing on the centre level
        /// above it; the first ground section when all are taken, zero on an empty raft.
        /// </summary>
        public Vector3 GetFreeSectionAir(Air ground, Air center)
        {
            var section = FreeGround(ground, center);
            return section != null ? section.Position : Vector3.zero;
        }

        private Section FreeGround(Air ground, Air center)
        {
            var grounds = _sections.Where(s => s.Orientation == ground).ToList();
            var free = grounds.FirstOrDefault(g => !_sections.Any(s => s.Orientation == center && s.X == g.X && s.Y == g.Y));
            return free ?? grounds.FirstOrDefault();
        }

        public void Save()
        {
            _dataService.SetObject(Key, new Raft {Sections = _sections});
        }

        public void Load()
        {
            _sections = Read(Key);
            _stationManager.Load(_sections);
        }

        /// <summary>
        /// Drops every section, from the save too.
        /// </summary>
        public void Clear()
        {
            _sections = new List<Section>();
            Save();
        }

        public void SaveTutorial()
        {
            _dataService.SetObject(TutorialKey, new Raft {Sections = _sections});
        }

        public void LoadTutorial()
        {
            _sections = Read(TutorialKey);
            _stationManager.Load(_sections);
        }

        private List<Section> Read(string key)
        {
            var raft = _dataService.GetObject<Raft>(key);
            return raft != null && raft.Sections != null ? raft.Sections : new List<Section>();
        }
    }
}
