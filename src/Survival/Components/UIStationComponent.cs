using Survival.Controllers;
using UnityEngine;

namespace Survival.Components
{
    /// <summary>
    /// Marks an object as a station the player can open by looking at it; Instance is the station.
    /// </summary>
    public class UIStationComponent : MonoBehaviour
    {
        public StationInstance Instance;
    }
}
