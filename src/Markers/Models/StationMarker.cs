using System;
using Survival.Controllers;
using UnityEngine;

namespace Markers.Models
{
    /// <summary>
    /// A bubble marker over a station; the HUD reads the crafting timers from its instance data.
    /// </summary>
    public class StationMarker : Marker
    {
        public StationMarker(string uid, string icon, Vector3 position, float drawDistance, StationInstance instance, Action onClick)
            : base(uid, icon, position, drawDistance, Color.white, Color.white, true, true, false, onClick)
        {
            Instance = instance;
            MarkerType = Type.Bubble;
        }

        public StationInstance Instance { get; }
    }
}
