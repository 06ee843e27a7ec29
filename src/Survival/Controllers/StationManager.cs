using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Construct.Controllers;
using Construct.Models;
using LocalPushNotification.StationPush;
using Survival.Components;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Survival.Windows.Panels;
using Things.Models;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Survival.Controllers
{
    /// <summary>
    /// The player's stations and the one whose window is open. OpenStation opens the window of
    /// the station: the status panel for the storages and the canopy, the upgrade panel for any
    /// other.
    /// </summary>
    public class StationManager
    {
        private static readonly string[] Storages = {"FoodStorage", "WaterStorage", "Canopy"};

        private readonly Constructions _constructions;
        private readonly WindowsController _windows;
        private readonly PlayerStatus _playerStatus;
        private readonly HealthRegenerationSettings _healthRegenerationSettings;

        public StationManager(Constructions constructions, Items items, WindowsController windows, OpenStation open,
            PlayerStatus playerStatus, HealthRegenerationSettings healthRegenerationSettings)
        {
            _constructions = constructions;
            _windows = windows;
            _playerStatus = playerStatus;
            _healthRegenerationSettings = healthRegenerationSettings;
            open.Listen(OnOpen);
            foreach (var ingredient in constructions.Stations.SelectMany(s => s.Upgrades).SelectMany(u => u.Ingredients))
            {
                ingredient.Item = items.Get(ingredient.Thing);
            }
        }

        public List<StationInstance> Stations { get; } = new List<StationInstance>();

        /// <summary>
        /// The station whose window is open.
        /// </summary>
        public StationInstance Current { get; set; }

        /// <summary>
        /// The stations of a loaded raft, in place of those before, whose effects are taken off.
        /// </summary>
        public void Load(IEnumerable<Section> sections)
        {
            foreach (var station in Object.FindObjectsOfType<UIStationComponent>())
            {
                Object.Destroy(station.gameObject);
            }
            Stations.ForEach(s => Apply(s, -1));
            Stations.Clear();
            foreach (var section in sections)
            {
                Add(section);
            }
        }

        /// <summary>
        /// Makes the station of a built section from its data, with the object the player aims at,
        /// and puts its level's effect in force; nothing for a construction that is no station. The
        /// station's values are the section's Data, so they are saved with the raft.
        /// </summary>
        public void Add(Section section)
        {
            var data = _constructions.Stations.FirstOrDefault(s => s.Name == section.Element);
            if (data == null) return;

            if (section.Data.Count == 0)
            {
                section.Data.Add(new LongEntry {Key = "Level"});
                section.Data.Add(new LongEntry {Key = "ProcessCount"});
            }

            var station = new StationInstance {Name = data.Name, Data = section.Data, Recipes = data.Recipes, Upgrades = data.Upgrades};
            Stations.Add(station);
            Apply(station, 1);
            var go = new GameObject(station.Name);
            go.transform.position = section.Position;
            go.AddComponent<BoxCollider>();
            go.AddComponent<UIStationComponent>().Instance = station;
        }

        /// <summary>
        /// Puts the effect of a station's level in force (sign 1) or takes it off (sign -1), as
        /// StatusStorageManager.LevelUp gives it: the Canopy's regeneration of its level, 20 maximum
        /// a level of a storage.
        /// </summary>
        private void Apply(StationInstance station, int sign)
        {
            var level = (int) station.Data.First(d => d.Key == "Level").Value;
            switch (station.Name)
            {
                case "Canopy":
                    _playerStatus.Health.Regenerate = _healthRegenerationSettings.GetAmountRegeneration(sign > 0 ? level : -1);
                    break;
                case "FoodStorage":
                    _playerStatus.Hunger.Maximum += sign * 20 * level;
                    break;
                case "WaterStorage":
                    _playerStatus.Thirst.Maximum += sign * 20 * level;
                    break;
            }
        }

        private void OnOpen(UIStationComponent station)
        {
            Current = station.Instance;
            if (Storages.Contains(Current.Name))
            {
                _windows.Window<PanelWindow<StatusStorageManager>>().Fire();
            }
            else
            {
                _windows.Window<PanelWindow<ICrafting>>().Fire();
            }
        }

        /// <summary>
        /// Stations crafting now, each with the seconds left and the uid of what it makes.
        /// </summary>
        public List<StationPushListener.StationWithTime> GetStationTimes()
        {
            var times = new List<StationPushListener.StationWithTime>();
            foreach (var station in Stations)
            {
                var recipe = station.Data.FirstOrDefault(d => d.Key == "Recipie");
                if (recipe == null || recipe.Value < 0) continue;

                var index = (int) recipe.Value;
                var durations = station.Data.Where(d => d.Key.Contains("Duration")).ToArray();
                var timestamps = station.Data.Where(d => d.Key.Contains("Timestamp")).ToArray();
                if (index >= durations.Length || index >= timestamps.Length) continue;

                var left = durations[index].Value - (DateTime.Now.Ticks - timestamps[index].Value);
                if (left <= 0) continue;

                times.Add(new StationPushListener.StationWithTime(station.Name, left / TimeSpan.TicksPerSecond)
                {
                    Receipt = index < station.Recipes.Count ? station.Recipes[index].Uid : null
                });
            }
            return times;
        }
    }
}
