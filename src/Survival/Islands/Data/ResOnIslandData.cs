using System;
using System.Collections.Generic;
using DropContainers.Resource;
using UnityEngine;

namespace Survival.Islands.Data
{
    /// <summary>
    /// The resources of each island, keyed by island uid ("Environment" holds those of the scene
    /// objects), read from the "ResOnIslandData" data file.
    /// </summary>
    public class ResOnIslandData : ScriptableObject
    {
        [Serializable]
        private class IslandRes
        {
            public string Island;
            public List<Res> Res = new List<Res>();
        }

        [SerializeField]
        private List<IslandRes> _islands = new List<IslandRes>();

        /// <summary>
        /// A new list each time; empty for an island without resources.
        /// </summary>
        public List<Res> GetResForIsland(string islandIndex)
        {
            IslandRes island = _islands.Find(x => x.Island == islandIndex);
            return island != null ? new List<Res>(island.Res) : new List<Res>();
        }
    }
}
