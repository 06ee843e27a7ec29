using System.Linq;
using Containers.Controllers;

namespace DefaultNamespace.Survival.GameOver
{
    /// <summary>
    /// Takes things away from the player after a death: from the inventory, from the chests, or
    /// only past the first five backpack cells.
    /// </summary>
    public class ScoreItemsForGameOver
    {
        private static readonly string[] Inventory = {"Backpack", "Belt", "Equipment"};

        private readonly ContainersFactory _containers;

        public ScoreItemsForGameOver(ContainersFactory containers)
        {
            _containers = containers;
        }

        public void ClearAllThingsInventory()
        {
            foreach (var cell in _containers.Storages.Where(s => Inventory.Contains(s.Uid)).SelectMany(s => s.Cells))
            {
                cell.Clear();
            }
        }

        /// <summary>
        /// Every container but the inventory is a chest.
        /// </summary>
        public void ClearAllThingsChest()
        {
            foreach (var cell in _containers.Storages.Where(s => !Inventory.Contains(s.Uid)).SelectMany(s => s.Cells))
            {
                cell.Clear();
            }
        }

        public void ClearAfter5CellsInventory()
        {
            foreach (var cell in _containers.Storages.Where(s => s.Uid == ContainersFactory.Backpack).SelectMany(s => s.Cells.Skip(5)))
            {
                cell.Clear();
            }
        }
    }
}
