using Acme.Gui.Signals;
using Acme.Joys;
using LoadLevelManager.Signals;
using Quests.Signals;
using Survival.GlobalMap;
using Things.Enums;

namespace Quests
{
    /// <summary>
    /// Reports the player's actions that tutorial steps wait for as TutorialStepDone with the step's
    /// uid: touching the stick ("Move"), eating and drinking, swimming to an island, and choosing a
    /// construction to build ("Build" and its uid). Picking a thing up reports its own step.
    /// </summary>
    public class TutorialActions
    {
        public TutorialActions(TutorialStepDone stepDone, UIStick stick, Consume consume,
            StartSwimming startSwim, FindConstructionPlace findConstructionPlace)
        {
            stick.OnTouch += () => stepDone.Fire("Move");
            consume.Listen(item => stepDone.Fire(item.Kind == ThingClass.Water ? "Drink" : "Eat"));
            startSwim.Listen((from, to) => stepDone.Fire("SwimToIsland"));
            findConstructionPlace.Listen(uid => stepDone.Fire("Build" + uid));
        }
    }
}
