using UnityEngine;
using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// The same damage as Damage, with the position it came from, so the hit direction can be shown.
    /// </summary>
    public class DamageWithPosition : Signal<string, int, Vector3, DamageWithPosition> { }
}
