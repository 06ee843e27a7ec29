using Zenject;

namespace LoadLevelManager.Signals
{
    /// <summary>
    /// Hides (true) or shows (false) the belt bar.
    /// </summary>
    public class HideBeltBar : Signal<bool, HideBeltBar> { }
}
