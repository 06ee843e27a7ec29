using Zenject;

namespace Quests.Signals
{
    /// <summary>
    /// A step (index) of the quest (uid) starts.
    /// </summary>
    public class QuestStepStart : Signal<string, int, QuestStepStart> { }
}
