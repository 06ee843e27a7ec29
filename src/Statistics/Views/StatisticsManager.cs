using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Statistics.Signals;

namespace Statistics.Views
{
    /// <summary>
    /// Counts what the player does, for this run (local, cleared by a new game) and for all runs
    /// (global); both are saved through the data service.
    /// </summary>
    public class StatisticsManager
    {
        private const string LocalKey = "Statistics.Local";
        private const string GlobalKey = "Statistics.Global";

        [Serializable]
        private class Saved
        {
            public List<Entry> Entries = new List<Entry>();
        }

        private readonly IDataService _dataService;
        private readonly Saved _local;
        private readonly Saved _global;

        public StatisticsManager(IDataService dataService, StatisticsAdd statisticsAdd, StatisticsInc statisticsInc)
        {
            _dataService = dataService;
            _local = _dataService.GetObject<Saved>(LocalKey) ?? new Saved();
            _global = _dataService.GetObject<Saved>(GlobalKey) ?? new Saved();
            statisticsAdd.Listen(OnAdd);
            statisticsInc.Listen(uid => OnAdd(uid, 1));
        }

        /// <summary>
        /// The count of this run, 0 when never counted.
        /// </summary>
        public int Get(string uid)
        {
            var entry = Find(_local, uid);
            return entry != null ? entry.Count : 0;
        }

        /// <summary>
        /// The count over all runs, null when never counted.
        /// </summary>
        public Entry GetGlobalEntry(string uid)
        {
            return Find(_global, uid);
        }

        public void OnAdd(string uid, int amount)
        {
            Add(_local, uid, amount);
            Add(_global, uid, amount);
        }

        public void ClearLocal()
        {
            _local.Entries.Clear();
        }

        public void ClearLocalEntry(string uid)
        {
            _local.Entries.RemoveAll(e => e.Uid == uid);
        }

        public void SaveLocal()
        {
            _dataService.SetObject(LocalKey, _local);
            _dataService.SetObject(GlobalKey, _global);
        }

        private static Entry Find(Saved saved, string uid)
        {
            return saved.Entries.FirstOrDefault(e => e.Uid == uid);
        }

        private static void Add(Saved saved, string uid, int amount)
        {
            var entry = Find(saved, uid);
            if (entry == null)
            {
                entry = new Entry {Uid = uid};
                saved.Entries.Add(entry);
            }
            entry.Count += amount;
        }
    }
}
