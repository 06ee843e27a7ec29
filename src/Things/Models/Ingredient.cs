using System;

namespace Things.Models
{
    /// <summary>
    /// An amount of one thing; Item is the resolved database entry and is not saved.
    /// </summary>
    [Serializable]
    public class Ingredient
    {
        public ThingType Thing;
        public int Amount;

        [NonSerialized]
        public Item Item;
    }
}
