using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;

namespace Containers.Models.Storage
{
    /// <summary>
    /// Hints shown on world objects the first time the player meets them.
    /// </summary>
    public class InteractableTutorial
    {
        /// <summary>
        /// Keeps the uids of the hints already shown, saved through the data service.
        /// </summary>
        public class InteractableTutorialManager
        {
            private const string Key = "InteractableTutorial.Done";

            private readonly IDataService _dataService;
            private readonly List<string> _done = new List<string>();

            public InteractableTutorialManager(IDataService dataService)
            {
                _dataService = dataService;
            }

            public void Load()
            {
                _done.Clear();
                var saved = _dataService.GetString(Key);
                if (!string.IsNullOrEmpty(saved)) _done.AddRange(saved.Split(','));
            }

            /// <summary>
            /// Forgets every shown hint, so all show again.
            /// </summary>
            public void Clear()
            {
                _done.Clear();
                _dataService.SetString(Key, string.Empty);
            }
        }
    }
}
