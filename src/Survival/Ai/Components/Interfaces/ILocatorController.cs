using UnityEngine;

namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Receives from the locator whether the player is in reach and where to approach.
    /// </summary>
    public interface ILocatorController
    {
        bool Locate { set; }

        Vector3 LocateTarget { set; }
    }
}
