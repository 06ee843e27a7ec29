using Survival.Components;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Opens the window of the station the player looks at.
    /// </summary>
    public class OpenStation : Signal<UIStationComponent, OpenStation> { }
}
