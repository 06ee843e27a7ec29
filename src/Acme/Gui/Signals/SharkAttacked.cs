using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// A shark attacks (true) or leaves (false) the raft.
    /// </summary>
    public class SharkAttacked : Signal<bool, SharkAttacked> { }
}
