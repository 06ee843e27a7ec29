using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Survival.MapEvents;

namespace Construct.Controllers
{
    /// <summary>
    /// The events of the global map, kept through the data service.
    /// </summary>
    public class MapEventsManager
    {
        private const string Key = "MapEvents";

        [Serializable]
        private class Saved
        {
            public List<EventJson> Events = new List<EventJson>();
        }

        private readonly IDataService _dataService;
        private readonly Saved _saved;

        public MapEventsManager(IDataService dataService)
        {
            _dataService = dataService;
            _saved = _dataService.GetObject<Saved>(Key) ?? new Saved();
        }

        /// <summary>
        /// Drops every event, for a new game.
        /// </summary>
        public void Clear()
        {
            _saved.Events.Clear();
            _dataService.SetObject(Key, _saved);
        }
    }
}
