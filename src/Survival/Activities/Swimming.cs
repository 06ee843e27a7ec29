/*
 * Tracks whether the player is swimming by listening to the Swimming signal from construction on.
 * It reports itself actual in any screen state exactly while that flag is set. Check always
 * returns false and Act only logs.
 */
using Survival.Signals;
using Survival.Windows;
using Things.Enums;
using Zenject;
using Swimm = Survival.Signals.Swimming;
using UnityEngine;

namespace Survival.Activities
{
    public class Swimming : IActivityOld
    {
        private readonly Swimm _onSwimming;
        private bool _isSwim;

        public Swimming(Swimm onSwimming)
        {
            _onSwimming = onSwimming;
            _onSwimming.Listen(OnSwimming);
        }

        private void OnSwimming(bool isSwim)
        {
            _isSwim = isSwim;
        }

        public ThingUse Type { get { return ThingUse.NonThing; } }
        public string Icon { get { return "icon-empty"; } }
        public int Priority { get { return 990; } }

        public bool IsActual(ScreenState state)
        {
            return _isSwim;
        }

        public void Act()
        {
            D.Log("Does nothing");
        }

        public bool Check()
        {
            return false;
        }
    }
}
