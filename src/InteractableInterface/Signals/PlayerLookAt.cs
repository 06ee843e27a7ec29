using UnityEngine;
using Zenject;

namespace InteractableInterface.Signals
{
    /// <summary>
    /// Turns the player to look at the point over this many seconds.
    /// </summary>
    public class PlayerLookAt : Signal<Vector3, float, PlayerLookAt> { }
}
