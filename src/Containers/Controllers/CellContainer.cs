using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// A container whose cells are addressed one by one, with one selected cell (the belt slot in
    /// hand).
    /// </summary>
    public class CellContainer
    {
        private readonly Items _items;
        private readonly SelectionManager _selection;

        public Storage Storage { get; private set; }

        /// <summary>
        /// Index of the selected cell, -1 for none.
        /// </summary>
        public int Selected { get; private set; }

        public CellContainer(Storage storage, Items items, SelectionManager selection)
        {
            Storage = storage;
            _items = items;
            _selection = selection;
            Selected = -1;
        }

        public bool Contains(ThingType uid)
        {
            foreach (var cell in Storage.Cells)
            {
                if (cell.Thing != null && cell.Thing.Uid == uid) return true;
            }
            return false;
        }

        /// <summary>
        /// True when no cell is empty.
        /// </summary>
        public bool Full()
        {
            foreach (var cell in Storage.Cells)
            {
                if (cell.Thing == null) return false;
            }
            return true;
        }

        /// <summary>
        /// Selects the cell unless a selection filter rejects it; -1 or an index outside the
        /// container selects nothing.
        /// </summary>
        public void Select(int index)
        {
            if (index < 0 || index >= Storage.Cells.Length) return;
            if (!_selection.CanSelect(Storage.Cells[index], index, this)) return;
            Selected = index;
        }

        public void Deselect()
        {
            Selected = -1;
        }

        /// <summary>
        /// Puts amount of the thing into cell i, up to the item's StackSize; another item there stays,
        /// and an index past the container is ignored.
        /// </summary>
        public void Put(int i, ThingType thing, int amount)
        {
            if (i >= Storage.Cells.Length) return;
            StackContainer.PutInto(new[] {Storage.Cells[i]}, _items.Get(thing), amount);
        }
    }
}
