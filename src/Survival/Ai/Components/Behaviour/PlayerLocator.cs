/*
 * Tells an ILocatorController whether the player is in a ring around the creature: further than
 * the stop radius and nearer than the start radius. It polls every _timeInterval seconds from
 * enabling on. LocateTarget is set to a point short of the player only when in range, while Locate
 * is set on every poll. Pause stops and restarts polling through the same handlers as disabling
 * and enabling.
 */
using Survival.Ai.Components.Interfaces;
using UnityEngine;

namespace Survival.Ai.Components.Behaviour
{
    public class PlayerLocator : MonoBehaviour, ILocator
    {
        [SerializeField]
        private float _timeInterval = 0.5f;
        [SerializeField]
        private float _stopRadius = 0.5f;
        [SerializeField]
        private float _startRadius = 10f;

        private float _sqrStartRadius;
        private float _sqrStopRadius;

        private ILocatorController _locatorController;
        private Transform _player;

        public bool Pause { set {
                if (value)
                {
                    OnDisable();
                }
                else
                {
                    OnEnable();
                }
            }
        }

        public void InitializeLocator(ILocatorController locatorController, float radius)
        {
            _locatorController = locatorController;
            _startRadius = radius;
            // Set only here; the squared radius starts at 0, so before InitializeLocator runs no
            // poll finds the player in range.
            _sqrStartRadius = _startRadius * _startRadius;
        }

        private void Start()
        {
            _player = GameObject.Find("Player").GetComponent<Transform>();
            _sqrStopRadius = _stopRadius * _stopRadius;
        }

        private void OnEnable()
        {
            // The first poll runs at once, with no wait.
            InvokeRepeating("Locate", 0f, _timeInterval);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void Locate()
        {
            if (_player == null)
            {
                return;
            }

            Vector3 target = _player.position;
            Vector3 dir = target - transform.position;
            float sqrDistance = dir.sqrMagnitude;

            bool inRange = _sqrStartRadius > sqrDistance && _sqrStopRadius < sqrDistance;

            if (inRange)
            {
                // The same offset as in Persecutor: the point is the stop radius short of the player.
                Vector3 point = target - dir.normalized * _stopRadius;
                _locatorController.LocateTarget = point;
            }

            _locatorController.Locate = inRange;
        }
    }
}
