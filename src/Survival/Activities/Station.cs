/*
 * Offers interaction with a station the player looks at. Check raycasts for a UIStationComponent
 * within the configured distance and layers, but only on every second call, and keeps the hit
 * component. Act fires the OpenStation signal with that component. IsUse is always false, and
 * Disable and Step do nothing.
 */
using System;
using Survival.Components;
using Survival.Helpers;
using Survival.Interfaces;
using Survival.Signals;
using Survival.Windows;
using Things;
using Things.Enums;
using Things.Models;
using UnityEngine;

namespace Survival.Activities
{
    public class Station : IActivityNonThing
    {
        [Serializable]
        public class Settings
        {
            public LayerMask RayCastLayer;
            public float Distance = 2f;
        }

        private UIStationComponent _current;

        private readonly Settings _settings;
        private readonly Caster _caster;
        private readonly OpenStation _open;
        private bool _isCheck;

        private int _pauseForActual;
        private bool _previousActual;

        public Station(Settings settings, Caster caster, OpenStation open)
        {
            _settings = settings;
            _caster = caster;
            _open = open;
        }

        public ThingUse Type { get { return ThingUse.NonThing; } }
        public string Icon { get { return "function_icon_06"; } }
        public int Priority { get { return 500; } }

        public bool Check()
        {
            // With the counter starting at 0, call 1 returns the cached result and call 2 casts
            // and resets the counter, so casts happen on calls 2, 4, 6 and so on.
            _pauseForActual++;
            if (_pauseForActual < 2)
            {
                return _previousActual;
            }

            _pauseForActual = 0;
            _current = _caster.Cast<UIStationComponent>(_settings.Distance, _settings.RayCastLayer);

            _isCheck = _current != null;

            _previousActual = _isCheck;

            return _isCheck;
        }

        public void Act(Item item = null)
        {
            if (_current != null)
            {
                _open.Fire(_current);
            }
        }

        public bool IsUse()
        {
            return false;
        }

        public void Disable()
        {
            // do nothing
        }

        public void Step()
        {
            // do nothing
        }
    }
}
