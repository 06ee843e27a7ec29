using System;
using Things.Models;

namespace Containers.Models
{
    /// <summary>
    /// A slot holding a quantity of one item; Used counts the uses of the piece in hand, which
    /// breaks when Used reaches the item's Durability.
    /// </summary>
    public class Cell
    {
        public Item Thing { get; private set; }
        public int Quantity { get; private set; }
        public int Used { get; private set; }

        /// <summary>
        /// Raised after every change of the content.
        /// </summary>
        public event Action Changed;

        /// <summary>
        /// Remaining durability of the piece in hand, from 1 (new) to 0; 1 for items that do not wear.
        /// </summary>
        public float DurabilityPercent
        {
            get
            {
                if (Thing == null || Thing.Durability <= 0) return 1f;
                return 1f - (float) Used / Thing.Durability;
            }
        }

        /// <summary>
        /// Fills an empty cell, or adds to the same item up to its StackSize; another item stays.
        /// </summary>
        public void Put(Item item, int quantity = 1)
        {
            if (Thing == null)
            {
                Set(item, quantity, 0);
                return;
            }
            if (item == null || Thing.Uid != item.Uid) return;
            Set(item, Math.Max(Quantity, Math.Min(Quantity + quantity, Math.Max(item.StackSize, 1))), Used);
        }

        public void Set(Item item, int quantity, int used)
        {
            Thing = quantity > 0 ? item : null;
            Quantity = Thing != null ? quantity : 0;
            Used = Thing != null ? used : 0;
            Changed?.Invoke();
        }

        public void Clear()
        {
            Set(null, 0, 0);
        }

        /// <summary>
        /// Removes up to amount pieces and returns how many were removed.
        /// </summary>
        public int Take(int amount)
        {
            var taken = Math.Min(amount, Quantity);
            Set(Thing, Quantity - taken, Used);
            return taken;
        }

        /// <summary>
        /// Wears the piece in hand; a worn-out piece is removed and the next one starts new.
        /// </summary>
        public void UseItem(int amount)
        {
            if (Thing == null || Thing.Durability <= 0) return;
            var used = Used + amount;
            if (used < Thing.Durability)
            {
                Set(Thing, Quantity, used);
                return;
            }
            Set(Thing, Quantity - 1, 0);
        }

        /// <summary>
        /// Restores the piece in hand to full durability.
        /// </summary>
        public void Repair()
        {
            Set(Thing, Quantity, 0);
        }
    }
}
