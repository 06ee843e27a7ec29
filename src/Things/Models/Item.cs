using System;
using Things.Enums;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// One entry of the item database: what it is, how it stacks, wears, is consumed and repaired.
    /// </summary>
    [Serializable]
    public class Item
    {
        public ThingType Uid;
        public string Icon;
        public ThingClass Kind;
        /// <summary>
        /// Tool use of the item (PickAxe, Axe...), matched by StackContainer.ContainsThingUse.
        /// </summary>
        public ThingUse Use;
        /// <summary>
        /// Price in dublons of one piece; 0 means it cannot be bought.
        /// </summary>
        public int Cost;
        public int StackSize = 1;
        /// <summary>
        /// Uses before one piece breaks; 0 means the item does not wear.
        /// </summary>
        public int Durability;
        public OnConsume OnConsume = new OnConsume();
        public Ingredient[] IngredientsForRepair = new Ingredient[0];

        /// <summary>
        /// The empty uid: Items.Get returns null for it.
        /// </summary>
        public static ThingType None
        {
            get { return new ThingType(string.Empty); }
        }

        /// <summary>
        /// Resolves the repair ingredients against the database.
        /// </summary>
        public void Inject(Items items)
        {
            foreach (var ingredient in IngredientsForRepair)
            {
                ingredient.Item = items.Get(ingredient.Thing);
            }
        }
    }
}
