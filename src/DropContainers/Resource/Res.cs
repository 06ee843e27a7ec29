using System;
using Survival.Islands.ResOnIsland.Model;
using UnityEngine;

namespace DropContainers.Resource
{
    /// <summary>
    /// A resource of an island: the tool that harvests it, how many hits give one harvest, how many
    /// harvests it holds, and the item each harvest gives (between Min and Max of it).
    /// </summary>
    [Serializable]
    public class Res
    {
        [SerializeField]
        private ResType _type;
        [SerializeField]
        private string _tools = "None";
        [SerializeField]
        private int _hitsForTake = 1;
        [SerializeField]
        private int _summaryResForTake = 1;
        [SerializeField]
        private string _item;
        [SerializeField]
        private int _min = 1;
        [SerializeField]
        private int _max = 1;

        public ResType Type { get { return _type; } }

        /// <summary>
        /// A ThingUse name; "None" means it is taken by hand.
        /// </summary>
        public string Tools { get { return _tools; } }
        public int HitsForTake { get { return _hitsForTake; } }
        public int SummaryResForTake { get { return _summaryResForTake; } }

        public ResWithCount GetRandomRes()
        {
            return new ResWithCount(_item, UnityEngine.Random.Range(_min, _max + 1));
        }
    }
}
