using Markers.Models;
using Zenject;

namespace Markers.Signals
{
    /// <summary>
    /// Removes a marker from the HUD.
    /// </summary>
    public class UnlistenMarker : Signal<Marker, UnlistenMarker> { }
}
