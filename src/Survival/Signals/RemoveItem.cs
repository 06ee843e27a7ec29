using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Takes the item with this uid and quantity out of the inventory.
    /// </summary>
    public class RemoveItem : Signal<string, int, RemoveItem> { }
}
