/*
 * Holds a fixed set of big shop cells laid out in the scene for the crafting screen. Awake hides
 * them all, and CreateCell fills a slot by index and shows it. Slots that are never filled stay
 * hidden.
 */
using System;
using System.Collections.Generic;
using Things.Models;
using UnityEngine;

namespace DefaultNamespace.ModernShop.ShopInCraft
{
    public class ShopInCraftView : MonoBehaviour
    {
        [SerializeField] private ModernShopBaseCellView[] _cells;

        private void Awake()
        {
            for (var i = 0; i < _cells.Length; i++)
            {
                _cells[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The slot at index must hold a big cell, because it is cast to that type.
        /// </summary>
        public void CreateCell(int index, string icon, string name, string description, List<Item> items, List<int> quantity, string price, Action<string> onClick, string marketUid, TypeRibbon typeRibbon)
        {
            var cell = _cells[index];
            var bigCell = (ModernShopBigCellView)cell;
            // No width is passed here, unlike the modern shop, so the cell keeps its scene layout.
            bigCell.Set(name, description, items, quantity, price, icon, typeRibbon, true);
            
            // Show refills the shop each time crafting opens: the old callback goes first.
            cell.Unlisten();
            cell.Listen(onClick, marketUid);
            cell.gameObject.SetActive(true);
        }
    }
}
