using System;
using Survival.Controllers;
using Zenject;

namespace DefaultNamespace.Signals
{
    /// <summary>
    /// Puts purchased items into the inventory; the callback gets what did not fit.
    /// </summary>
    public class AddPurchasedItems : Signal<InventoryObserver.ItemsExchange, Action<InventoryObserver.ItemsExchange>, AddPurchasedItems> { }
}
