using UnityEngine;

namespace Survival.Ai.Components.Interfaces
{
    /// <summary>
    /// Takes the point that an enemy should walk to.
    /// </summary>
    public interface INavigatorController
    {
        Vector3 Point { set; }
    }
}
