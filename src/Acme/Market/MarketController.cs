using System;
using System.Globalization;
using StandIns;
using Things.Models;
using UnityEngine;

namespace Acme.Market
{
    /// <summary>
    /// Buys goods through the store billing and prices offers from the IAP data.
    /// </summary>
    public class MarketController
    {
        private readonly IAPsDataBase _db;

        public MarketController(IAPsDataBase db)
        {
            _db = db;
        }

        public void Buy(Goods goods, Action<Goods> onBuy, Action onBuyFail)
        {
            Debug.Log($"[Market] buy {goods.Uid}");
            StoreBilling.Purchase(goods.Uid, () => onBuy(goods), onBuyFail);
        }

        /// <summary>
        /// The store price of the offer, e.g. "$0.99"; empty for offers that are not paid with
        /// money (inapp_cost 0 or below) and for unknown uids.
        /// </summary>
        public string Price(string iapUid)
        {
            var item = _db.Get(iapUid);
            if (item == null || item.inapp_cost <= 0) return string.Empty;
            return "$" + item.inapp_cost.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
