using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Puts the item with this uid and quantity into the inventory.
    /// </summary>
    public class AddItem : Signal<string, int, AddItem> { }
}
