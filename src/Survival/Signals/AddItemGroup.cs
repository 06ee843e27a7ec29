using Survival.Controllers;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Puts a group of items into the inventory at once.
    /// </summary>
    public class AddItemGroup : Signal<InventoryObserver.Data, AddItemGroup> { }
}
