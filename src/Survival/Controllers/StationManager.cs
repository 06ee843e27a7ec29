using System;
using System.Collections.Generic;
using System.Linq;
using LocalPushNotification.StationPush;

namespace Survival.Controllers
{
    /// <summary>
    /// The player's stations and the one whose window is open.
    /// </summary>
    public class StationManager
    {
        public List<StationInstance> Stations { get; } = new List<StationInstance>();

        /// <summary>
        /// The station whose window is open.
        /// </summary>
        public StationInstance Current { get; set; }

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
