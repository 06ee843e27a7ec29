using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// Opens the window T; made by WindowsController.Window&lt;T&gt;().
    /// </summary>
    public class OpenSignal<T> : Signal<OpenSignal<T>> { }

    /// <summary>
    /// Opens the window T1 with data T2; made by WindowsController.Window&lt;T1, T2&gt;().
    /// </summary>
    public class OpenSignal<T1, T2> : Signal<T2, OpenSignal<T1, T2>> { }
}
