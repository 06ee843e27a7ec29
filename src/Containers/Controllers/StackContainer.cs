using System.Collections.Generic;
using System.Linq;
using Containers.Models;
using Things.Enums;
using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// A container used as one heap of things: counts, puts (topping up stacks, then the first
    /// empty cells) and removes by uid.
    /// </summary>
    public class StackContainer
    {
        private readonly Items _items;

        public Storage Storage { get; private set; }

        public StackContainer(Storage storage, Items items)
        {
            Storage = storage;
            _items = items;
        }

        public int Count(string uid)
        {
            return Storage.Cells.Where(c => c.Thing != null && c.Thing.Uid.Is(uid)).Sum(c => c.Quantity);
        }

        public int Count(ThingType thing)
        {
            return Count(thing.Uid);
        }

        public bool ContainsThingUse(ThingUse itemForPick)
        {
            return GetFirstIndex(itemForPick) != -1;
        }

        /// <summary>
        /// Index of the first cell holding the uid, -1 when none does.
        /// </summary>
        public int GetFirstIndex(string useItem)
        {
            return FirstIndex(c => c.Thing.Uid.Is(useItem));
        }

        /// <summary>
        /// Index of the first cell holding a tool of this use, -1 when none does.
        /// </summary>
        public int GetFirstIndex(ThingUse itemForPick)
        {
            return FirstIndex(c => c.Thing.Use == itemForPick);
        }

        public Item GetFirstItem(ThingUse itemForPick)
        {
            var index = GetFirstIndex(itemForPick);
            return index == -1 ? null : Storage.Cells[index].Thing;
        }

        /// <summary>
        /// Returns the amount that did not fit.
        /// </summary>
        public int Put(ThingType thing, int amount)
        {
            return PutInto(Storage.Cells, _items.Get(thing), amount);
        }

        /// <summary>
        /// Removes up to amount, from the first cells on.
        /// </summary>
        public void Remove(ThingType thing, int amount)
        {
            foreach (var cell in Storage.Cells)
            {
                if (amount <= 0) return;
                if (cell.Thing == null || cell.Thing.Uid != thing) continue;
                amount -= cell.Take(amount);
            }
        }

        private int FirstIndex(System.Func<Cell, bool> match)
        {
            for (var i = 0; i < Storage.Cells.Length; i++)
            {
                if (Storage.Cells[i].Thing != null && match(Storage.Cells[i])) return i;
            }
            return -1;
        }

        /// <summary>
        /// Tops up the stacks of the item to its StackSize, then fills empty cells in order;
        /// returns the amount that did not fit.
        /// </summary>
        public static int PutInto(IList<Cell> cells, Item item, int amount)
        {
            if (item == null) return amount;
            var stack = item.StackSize > 0 ? item.StackSize : 1;
            foreach (var cell in cells.Where(c => c.Thing != null && c.Thing.Uid == item.Uid).ToList())
            {
                if (amount <= 0) return 0;
                var add = System.Math.Min(stack - cell.Quantity, amount);
                if (add <= 0) continue;
                cell.Put(item, add);
                amount -= add;
            }
            foreach (var cell in cells)
            {
                if (amount <= 0) return 0;
                if (cell.Thing != null) continue;
                var add = System.Math.Min(stack, amount);
                cell.Put(item, add);
                amount -= add;
            }
            return amount;
        }

        /// <summary>
        /// True when all the given cells' content would fit into these cells.
        /// </summary>
        public static bool Fits(IList<Cell> cells, IEnumerable<Cell> content)
        {
            var copy = cells.Select(c =>
            {
                var cell = new Cell();
                cell.Set(c.Thing, c.Quantity, c.Used);
                return cell;
            }).ToList();
            return content.All(c => c.Thing == null || PutInto(copy, c.Thing, c.Quantity) == 0);
        }
    }
}
