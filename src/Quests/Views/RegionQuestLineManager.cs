using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Quests.Signals;

namespace Quests.Views
{
    /// <summary>
    /// The quests done on the region quest lines, kept through the data service.
    /// </summary>
    public class RegionQuestLineManager
    {
        private const string Key = "RegionQuestLine.Done";

        private readonly IDataService _dataService;
        private readonly QuestDone _questDone;
        private readonly List<string> _done = new List<string>();

        public RegionQuestLineManager(IDataService dataService, QuestDone questDone)
        {
            _dataService = dataService;
            _questDone = questDone;
        }

        /// <summary>
        /// Reads the done quests and records each quest done from now on.
        /// </summary>
        public void Load()
        {
            _done.Clear();
            var saved = _dataService.GetString(Key);
            if (!string.IsNullOrEmpty(saved)) _done.AddRange(saved.Split(','));
            if (!_questDone.Contains(OnQuestDone)) _questDone.Listen(OnQuestDone);
        }

        private void OnQuestDone(string uid)
        {
            _done.Add(uid);
            _dataService.SetString(Key, string.Join(",", _done));
        }
    }
}
