using Acme.Cloud.DataService.Interfaces;
using Quests.Models;
using Quests.Signals;

namespace Quests
{
    /// <summary>
    /// Leads the player through the quest line: starts the current step, advances on its
    /// TutorialStepDone, reports done quests; finishing the last one finishes the tutorial. The
    /// position is saved through the data service.
    /// </summary>
    public class QuestManager
    {
        private const string QuestKey = "Quests.Quest";
        private const string StepKey = "Quests.Step";

        private readonly QuestsDatabase _database;
        private readonly IDataService _dataService;
        private readonly TutorialStepDone _stepDone;
        private readonly QuestStepStart _stepStart;
        private readonly QuestDone _questDone;
        private int _quest;
        private int _step;
        private bool _listen;

        public QuestManager(QuestsDatabase database, IDataService dataService, TutorialStepDone stepDone,
            QuestStepStart stepStart, QuestDone questDone)
        {
            _database = database;
            _dataService = dataService;
            _stepDone = stepDone;
            _stepStart = stepStart;
            _questDone = questDone;
        }

        public Quest Current
        {
            // Null once the index passes the last quest, which means the quest line is finished.
            get { return _quest < _database.Quests.Count ? _database.Quests[_quest] : null; }
        }

        public void Load()
        {
            // Missing keys read as 0, so a fresh profile starts at the first step of the first
            // quest.
            _quest = (int) _dataService.GetLong(QuestKey);
            _step = (int) _dataService.GetLong(StepKey);
            // Load may run more than once; the flag keeps OnStepDone subscribed only once.
            if (!_listen)
            {
                _stepDone.Listen(OnStepDone);
                _listen = true;
            }
            StartStep();
        }

        /// <summary>
        /// Back to the first step of the first quest.
        /// </summary>
        public void Clear()
        {
            _quest = 0;
            _step = 0;
            // Clear saves the reset position but starts no step; Load does that.
            Save();
        }

        private void OnStepDone(string uid)
        {
            var quest = Current;
            // Only the step now expected advances. Other, repeated or late uids are ignored.
            if (quest == null || _step >= quest.Steps.Length || quest.Steps[_step] != uid) return;

            _step++;
            if (_step >= quest.Steps.Length)
            {
                _quest++;
                _step = 0;
                _questDone.Fire(quest.Uid);
                if (Current == null) EventQuestStarter.TutorialDone = true;
            }
            // The new position is saved before the next step is announced.
            Save();
            StartStep();
        }

        private void StartStep()
        {
            var quest = Current;
            if (quest != null) _stepStart.Fire(quest.Uid, _step);
        }

        private void Save()
        {
            _dataService.SetLong(QuestKey, _quest);
            _dataService.SetLong(StepKey, _step);
        }
    }
}
