/*
 * Serializable settings for one harvestable resource: the harvesting use type, the yielded item,
 * the yield range, the hits needed to deplete it and the refresh time in seconds.
 */
using System;
using Things.Enums;

namespace Survival.Ux
{
    [Serializable]
    public class Resource
    {
        public string Uid;
        public string Item;
        public ThingUse Types;
        public int Min = 1;
        public int Max = 4;
        public int Refresh = 60 * 4;
        public int Health = 10;
    }
}
