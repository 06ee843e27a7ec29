using Markers.Models;
using Markers.Signals;
using Survival.Components;
using UnityEngine;

namespace Survival.Shared.InteractableQuests
{
    /// <summary>
    /// Puts a HUD marker over a pickable thing; a click on it picks the thing up and removes the
    /// marker.
    /// </summary>
    public class PickableSpawner
    {
        private const string ICON = "icon_hand";
        private const float DRAW_DISTANCE = 7f;

        private readonly ListenMarker _listenMarker;
        private readonly UnlistenMarker _unlistenMarker;

        public PickableSpawner(ListenMarker listenMarker, UnlistenMarker unlistenMarker)
        {
            _listenMarker = listenMarker;
            _unlistenMarker = unlistenMarker;
        }

        public void CreateMarker(PickableComponent component)
        {
            // Declared first so the click callback can unregister its own marker.
            Marker marker = null;
            // The instance id keeps markers of different components apart. The marker sits one
            // unit above the thing.
            marker = new Marker(component.GetInstanceID().ToString(), ICON, component.transform.position + Vector3.up,
                DRAW_DISTANCE, Color.white, Color.white, false, true, true, () =>
                {
                    _unlistenMarker.Fire(marker);
                    // The thing may be destroyed before the click; Unity's null test catches that.
                    if (component != null)
                    {
                        component.PickUp();
                    }
                });
            _listenMarker.Fire(marker);
        }
    }
}
