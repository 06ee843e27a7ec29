using System;
using UnityEngine;
using Zenject;

namespace Markers.Signals
{
    /// <summary>
    /// Walks the player to the target: the distance that needs the walk, the distance to stop at, and what to do on arrival.
    /// </summary>
    public class AutoMove : Signal<Transform, float, float, Action, AutoMove> { }
}
