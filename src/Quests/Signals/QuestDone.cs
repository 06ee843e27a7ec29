using Zenject;

namespace Quests.Signals
{
    /// <summary>
    /// The quest with this uid is done.
    /// </summary>
    public class QuestDone : Signal<string, QuestDone> { }
}
