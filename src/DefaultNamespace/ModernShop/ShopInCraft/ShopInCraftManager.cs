/*
 * Fills the shop block shown inside crafting. It reads the cells of the ShopInCraft rubric and
 * looks up each one's purchase record. Each record's rewards are turned into parallel item and
 * amount lists, and the view slot that matches the cell's position gets filled. Clicks are sent on
 * to the modern shop manager.
 */
using System.Collections.Generic;
using Acme.Localization.Controllers;
using Acme.Market;
using Things.Models;
using UnityEngine;

namespace DefaultNamespace.ModernShop.ShopInCraft
{
    public class ShopInCraftManager
    {
        private readonly ModernShopData _data;
        private readonly IAPsDataBase _iaPsData;
        private readonly Items _itemsData;
        private readonly MarketController _market;
        private readonly LocalizationManager _localization;
        private readonly ModernShopManager _modernShopManager;

        public ShopInCraftManager(ModernShopData data,
                                  IAPsDataBase iaPsData,
                                  Items itemsData,
                                  MarketController market,
                                  LocalizationManager localization,
                                  ModernShopManager modernShopManager)
        {
            _data = data;
            _iaPsData = iaPsData;
            _itemsData = itemsData;
            _market = market;
            _localization = localization;
            _modernShopManager = modernShopManager;
        }

        public void CreateShop(ShopInCraftView view)
        {
            // An inactive view is left untouched, so its cells stay as they were.
            if (!view.gameObject.activeSelf)
            {
                return;
            }

            var cells = _data.GetCellsInRubric(TypeModernShopRubric.ShopInCraft);

            // The loop index doubles as the view slot index, so the view needs at least as many
            // slots as the rubric has cells.
            for (int i = 0; i < cells.Count; i++)
            {
                var iap = _iaPsData.Get(cells[i].Uid);
                
                // A cell with no purchase record is logged and skipped, and its slot stays hidden.
                if (iap == null)
                {
                    Debug.LogError($"не найден uid покупки таблицы Iapdatabase {cells[i].Uid}");
                    continue;
                }

                var items = new List<Item>();
                var quantity = new List<int>();
                // Reward k gives items[k] and quantity[k], keeping the two lists aligned for the
                // big cell.
                for (int j = 0; j < iap.Rewards.Length; j++)
                {
                    items.Add(_itemsData.Get(iap.Rewards[j].Product.Uid));
                    quantity.Add(iap.Rewards[j].Amount);
                }

                var price = _market.Price(iap.Uid);
                var name = _localization.Get(iap.name_lang_key).ToUpper();
                // A record with no description key gets an empty description instead of a
                // localization lookup.
                var description = string.IsNullOrEmpty(iap.Text) ? string.Empty : _localization.Get(iap.Text);

                view.CreateCell(i, iap.Icon_id, name, description, items, quantity, price, OnCellClick, iap.Uid, cells[i].Ribbon);
            }
        }

        /// <summary>
        /// Logs the click, then hands the purchase uid to the main shop manager.
        /// </summary>
        private void OnCellClick(string uid)
        {
            Debug.Log("Давайте покупать!");
            _modernShopManager.OnCellClick(uid);
        }
    }
}
