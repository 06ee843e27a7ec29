using UnityEngine;

namespace Quests
{
    /// <summary>
    /// Whether the player has finished the tutorial quest line, kept in PlayerPrefs.
    /// </summary>
    public class EventQuestStarter
    {
        private const string Key = "Quests.TutorialDone";

        public static bool TutorialDone
        {
            get { return PlayerPrefs.GetInt(Key, 0) == 1; }
            set { PlayerPrefs.SetInt(Key, value ? 1 : 0); }
        }
    }
}
