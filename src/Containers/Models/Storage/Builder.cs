using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Construct;
using Construct.Model;
using Construct.Models;
using UnityEngine;

namespace Containers.Models.Storage
{
    /// <summary>
    /// The raft: the sections built on it, saved and loaded through the data service (the raft of
    /// the tutorial under its own key).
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
        private List<Section> _sections = new List<Section>();

        public Builder(IDataService dataService)
        {
            _dataService = dataService;
        }

        public void Create(Section section, Construction construction)
        {
            section.Element = construction.Uid;
            _sections.Add(section);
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
            var grounds = _sections.Where(s => s.Orientation == ground).ToList();
            var free = grounds.FirstOrDefault(g => !_sections.Any(s => s.Orientation == center && s.X == g.X && s.Y == g.Y));
            var section = free ?? grounds.FirstOrDefault();
            return section != null ? section.Position : Vector3.zero;
        }

        public void Save()
        {
            _dataService.SetObject(Key, new Raft {Sections = _sections});
        }

        public void Load()
        {
            _sections = Read(Key);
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
        }

        private List<Section> Read(string key)
        {
            var raft = _dataService.GetObject<Raft>(key);
            return raft != null && raft.Sections != null ? raft.Sections : new List<Section>();
        }
    }
}
