using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// True while the settings (pause) window is open.
    /// </summary>
    public class PauseSettings : Signal<bool, PauseSettings> { }
}
