using UnityEngine;

namespace Survival.Islands.ResOnIsland.Model
{
    /// <summary>
    /// An island of the world: its index and its object in the scene (null when it is not there).
    /// </summary>
    public class IslandModel
    {
        public IslandModel(IslandIndex index, GameObject island)
        {
            Index = index;
            Island = island;
        }

        public IslandIndex Index { get; }
        public GameObject Island { get; set; }
    }
}
