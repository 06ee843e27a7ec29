using System;

namespace Quests.Models
{
    /// <summary>
    /// A quest: its steps in order, each named by the uid its TutorialStepDone carries.
    /// </summary>
    [Serializable]
    public class Quest
    {
        public string Uid;
        public string[] Steps = new string[0];
    }
}
