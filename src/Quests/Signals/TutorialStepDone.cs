using Zenject;

namespace Quests.Signals
{
    /// <summary>
    /// The player did the tutorial step with this uid.
    /// </summary>
    public class TutorialStepDone : Signal<string, TutorialStepDone> { }
}
