using System;
using System.Collections.Generic;
using System.Linq;
using Containers.Controllers;
using Containers.Models;
using DefaultNamespace.Signals;
using Survival.Signals;
using Things.Models;
using UnityEngine;

namespace Survival.Controllers
{
    /// <summary>
    /// Puts single items and groups of items into the player's containers when there is room: the
    /// backpack first, then the belt, or only the container a request names.
    /// </summary>
    public class InventoryObserver
    {
        private static readonly string[] Inventory = {"Backpack", "Belt"};

        /// <summary>
        /// A group to add: OnSpaceEnough runs after everything was put; when it does not fit,
        /// nothing is put anywhere and neither callback runs (no buffer container is shown, so
        /// BufferedAction is not run).
        /// </summary>
        public class Data
        {
            public Cell[] Cells { get; set; }
            public string ContainerId { get; set; }
            public Action OnSpaceEnough { get; set; }
            public Action BufferedAction { get; set; }
            public string Placement { get; set; }
        }

        /// <summary>
        /// Parallel lists of uids and amounts.
        /// </summary>
        public class ItemsExchange
        {
            public List<string> Items { get; private set; }
            public List<int> Quantity { get; private set; }

            public ItemsExchange()
            {
                Items = new List<string>();
                Quantity = new List<int>();
            }

            public void Put(string uid, int amount)
            {
                Items.Add(uid);
                Quantity.Add(amount);
            }
        }

        private readonly ContainersFactory _containers;
        private readonly Items _items;

        public InventoryObserver(ContainersFactory containers, Items items, AddItemGroup addItemGroup,
            AddPurchasedItems addPurchasedItems, RemoveItem removeItem, AddItem addItem)
        {
            _containers = containers;
            _items = items;
            addItem.Listen((uid, amount) => StackContainer.PutInto(Cells(null), _items.Get(uid), amount));
            addItemGroup.Listen(OnAddItemGroup);
            addPurchasedItems.Listen(OnAddPurchasedItems);
            removeItem.Listen(OnRemoveItem);
        }

        private List<Cell> Cells(string containerId)
        {
            var ids = string.IsNullOrEmpty(containerId) ? Inventory : new[] {containerId};
            return ids.SelectMany(id => _containers.Container(new Settings {Uid = id}).Cells).ToList();
        }

        private void OnAddItemGroup(Data data)
        {
            var cells = Cells(data.ContainerId);
            if (StackContainer.Fits(cells, data.Cells))
            {
                Put(cells, data.Cells);
                if (data.OnSpaceEnough != null) data.OnSpaceEnough();
                return;
            }

            Debug.Log("[InventoryObserver] Not enough space: " + data.Placement);
        }

        private static void Put(IList<Cell> cells, IEnumerable<Cell> group)
        {
            foreach (var cell in group.Where(c => c.Thing != null))
            {
                StackContainer.PutInto(cells, cell.Thing, cell.Quantity);
            }
        }

        /// <summary>
        /// Puts what fits and hands the rest back to onNotFit.
        /// </summary>
        private void OnAddPurchasedItems(ItemsExchange exchange, Action<ItemsExchange> onNotFit)
        {
            var cells = Cells(null);
            var notFit = new ItemsExchange();
            for (var i = 0; i < exchange.Items.Count; i++)
            {
                var rest = StackContainer.PutInto(cells, _items.Get(exchange.Items[i]), exchange.Quantity[i]);
                if (rest > 0) notFit.Put(exchange.Items[i], rest);
            }
            if (notFit.Items.Count > 0 && onNotFit != null) onNotFit(notFit);
        }

        private void OnRemoveItem(string uid, int amount)
        {
            foreach (var cell in Cells(null))
            {
                if (amount <= 0) return;
                if (cell.Thing == null || !cell.Thing.Uid.Is(uid)) continue;
                amount -= cell.Take(amount);
            }
        }
    }
}
