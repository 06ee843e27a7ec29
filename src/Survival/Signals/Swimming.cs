using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// The player started (true) or stopped (false) swimming.
    /// </summary>
    public class Swimming : Signal<bool, Swimming> { }
}
