using Zenject;

namespace InteractableInterface.Signals
{
    /// <summary>
    /// Locks the player's input for this many seconds.
    /// </summary>
    public class LockInput : Signal<float, LockInput> { }
}
