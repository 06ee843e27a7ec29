using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Survival.Models;

namespace Construct.Controllers
{
    /// <summary>
    /// Timed processes of the stations (crafting, growing): the tick each one ends at, by key,
    /// kept through the data service.
    /// </summary>
    public class ProcessesManager
    {
        private const string Key = "Processes";

        [Serializable]
        private class Saved
        {
            public List<LongEntry> Processes = new List<LongEntry>();
        }

        private readonly IDataService _dataService;
        private readonly Saved _saved;

        public ProcessesManager(IDataService dataService)
        {
            _dataService = dataService;
            _saved = _dataService.GetObject<Saved>(Key) ?? new Saved();
        }

        public void RemoveAllProcesses()
        {
            _saved.Processes.Clear();
            _dataService.SetObject(Key, _saved);
        }
    }
}
