/*
 * Makes an AI creature chase the object named Player. Every _timeInterval seconds after a first
 * wait of _reaction, it sets the controller's Point to a spot on the line towards the player.
 * Within the stop distance nothing is sent and the last point stands. Disabling the component
 * cancels the polling.
 */
using Survival.Ai.Components.Interfaces;
using UnityEngine;

namespace Survival.Ai.Components.Behaviour
{
    public class Persecutor : MonoBehaviour
    {
        [SerializeField]
        private float _timeInterval = 0.5f;
        [SerializeField]
        private float _stopDistance = 0.5f;

        private float _sqrStopDistance;
        private float _reaction;
        private Transform _player;
        private INavigatorController _controller;

        public void Initialize(INavigatorController controller, float reaction)
        {
            _controller = controller;
            _reaction = reaction;
        }

        private void Start()
        {
            _player = GameObject.Find("Player").GetComponent<Transform>();
            // Squared once so Run compares squared distances, e.g. 0.5 becomes 0.25.
            _sqrStopDistance = _stopDistance * _stopDistance;
        }

        private void OnEnable()
        {
            InvokeRepeating("Run", _reaction, _timeInterval);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void Run()
        {
            if (_player != null)
            {
                Vector3 target = _player.position;
                Vector3 dir = target - transform.position;
                float sqrDistance = dir.sqrMagnitude;

                if (_sqrStopDistance < sqrDistance)
                {
                    // The point sits the stop distance short of the player, e.g. 0.5 short.
                    Vector3 point = target - dir.normalized * _stopDistance;
                    _controller.Point = point;
                }
            }
        }
    }
}
