using Acme.Joys;
using LoadLevelManager.Signals;
using Quests.Signals;

namespace Quests
{
    /// <summary>
    /// Reports the player's actions that tutorial steps wait for as TutorialStepDone with the step's
    /// uid: touching the stick ("Move") and choosing a construction to build ("Build" and its uid).
    /// Picking a thing up reports its own step.
    /// </summary>
    public class TutorialActions
    {
        public TutorialActions(TutorialStepDone stepDone, UIStick stick, FindConstructionPlace findConstructionPlace)
        {
            stick.OnTouch += () => stepDone.Fire("Move");
            findConstructionPlace.Listen(uid => stepDone.Fire("Build" + uid));
        }
    }
}
