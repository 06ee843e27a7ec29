using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// The player died; the argument names the cause.
    /// </summary>
    public class Die : Signal<string, Die> { }
}
