/*
 * Zenject signals: OnPickUp carries a ThingType and a Vector3, and OnUse carries no arguments.
 */
using Things.Models;
using UnityEngine;
using Zenject;

namespace Things
{
    public static class Signals
    {
        public class OnPickUp : Signal<ThingType, Vector3, OnPickUp> { }

        public class OnUse : Signal<OnUse> { }
    }
}
