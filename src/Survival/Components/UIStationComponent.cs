using UnityEngine;

namespace Survival.Components
{
    /// <summary>
    /// Marks an object as a station the player can open by looking at it.
    /// </summary>
    public class UIStationComponent : MonoBehaviour
    {
    }
}
