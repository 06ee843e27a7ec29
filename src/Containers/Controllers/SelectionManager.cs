using System;
using System.Collections.Generic;
using Containers.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// Filters that decide which cells may be selected: a cell is selectable when every filter
    /// accepts it.
    /// </summary>
    public class SelectionManager
    {
        private readonly List<Func<Cell, int, CellContainer, bool>> _filters = new List<Func<Cell, int, CellContainer, bool>>();

        public void Filter(Func<Cell, int, CellContainer, bool> filter)
        {
            _filters.Add(filter);
        }

        public void Unfilter(Func<Cell, int, CellContainer, bool> filter)
        {
            _filters.Remove(filter);
        }

        public bool CanSelect(Cell cell, int index, CellContainer container)
        {
            foreach (var filter in _filters)
            {
                if (!filter(cell, index, container)) return false;
            }
            return true;
        }
    }
}
