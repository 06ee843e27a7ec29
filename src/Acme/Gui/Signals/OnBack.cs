using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// Closes the top window and returns to the one below.
    /// </summary>
    public class OnBack : Signal<OnBack> { }
}
