using Survival.Ai.Components.Interfaces;
using UnityEngine;
using Swimming = Survival.Signals.Swimming;

namespace Survival.Ai.Components.Checkers
{
    /// <summary>
    /// Keeps a land enemy out of the water: it may set off only while the player is not swimming.
    /// It follows the swim signal until its enemy is gone.
    /// </summary>
    public class WaterAvoidance : ICheck
    {
        private readonly GameObject _gameObject;
        private readonly Swimming _swimming;
        private bool _playerSwims;

        public WaterAvoidance(GameObject gameObject, Swimming swimming)
        {
            _gameObject = gameObject;
            _swimming = swimming;
            _swimming.Listen(OnSwimming);
        }

        public bool Check()
        {
            if (_gameObject == null)
            {
                _swimming.Unlisten(OnSwimming);
                return false;
            }

            return !_playerSwims;
        }

        private void OnSwimming(bool swims)
        {
            _playerSwims = swims;
        }
    }
}
