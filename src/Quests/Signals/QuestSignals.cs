namespace Quests.Signals
{
    /// <summary>
    /// The quest signals in one place.
    /// </summary>
    public class QuestSignals
    {
        public QuestDone Done { get; private set; }

        public QuestSignals(QuestDone done)
        {
            Done = done;
        }
    }
}
