using Zenject;

namespace InteractableInterface.Signals
{
    /// <summary>
    /// The set of visible interactable elements changed; the interface tree should be rebuilt.
    /// </summary>
    public class UpdateInterfaceTree : Signal<UpdateInterfaceTree> { }
}
