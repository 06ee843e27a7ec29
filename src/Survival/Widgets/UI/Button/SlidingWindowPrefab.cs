using Acme.Gui.Abstractions;

namespace Survival.Widgets.UI.Button
{
    /// <summary>
    /// Base of the full-screen windows that slide in over the game.
    /// </summary>
    public class SlidingWindowPrefab : AbstractWindow
    {
    }
}
