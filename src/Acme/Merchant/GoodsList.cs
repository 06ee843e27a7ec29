using System;
using System.Collections.Generic;
using Acme.Market;
using Things.Models;

namespace Acme.Merchant
{
    /// <summary>
    /// Every offer of the IAP data as goods.
    /// </summary>
    public class GoodsList
    {
        public List<Goods> All { get; } = new List<Goods>();

        public GoodsList(IAPsDataBase db)
        {
            foreach (var item in db.Items)
            {
                // The price is in hundredths of inapp_cost, rounded: 0.99 becomes 99. Zero or
                // negative costs become 0.
                var price = item.inapp_cost > 0 ? (int) Math.Round(item.inapp_cost * 100) : 0;
                All.Add(new Goods(item.Uid, price, true, item.Rewards));
            }
        }
    }
}
