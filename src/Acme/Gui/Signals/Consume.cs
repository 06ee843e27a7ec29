using Things.Models;
using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// The player consumed an item.
    /// </summary>
    public class Consume : Signal<Item, Consume> { }
}
