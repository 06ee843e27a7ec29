using Survival.Islands.Data;
using Survival.Islands.ResOnIsland.Model;
using UnityEngine;

namespace Survival.Islands
{
    /// <summary>
    /// Knows the islands of the world; the tutorial island is the scene object "TutorialIsland".
    /// </summary>
    public class IslandsGenerator
    {
        public const string TUTORIAL_ISLAND = "TutorialIsland";

        private readonly IslandModel _tutorialIsland = new IslandModel(new IslandIndex(IslandTypes.Sandbank, 0), null);

        /// <summary>
        /// The island object is looked up again while it is missing, so one created later is found.
        /// </summary>
        public IslandModel GetTutorialIsland()
        {
            if (!_tutorialIsland.Island)
            {
                _tutorialIsland.Island = GameObject.Find(TUTORIAL_ISLAND);
            }

            return _tutorialIsland;
        }
    }
}
