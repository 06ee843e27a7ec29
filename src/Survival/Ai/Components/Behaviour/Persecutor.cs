using Survival.Ai.Components.Interfaces;
using UnityEngine;

namespace Survival.Ai.Components.Behaviour
{
    /// <summary>
    /// Steers the navigator toward the player every _timeInterval seconds, starting _reaction
    /// seconds after it is enabled.
    /// </summary>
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
            // Requires a scene object named "Player".
            _player = GameObject.Find("Player").GetComponent<Transform>();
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
                float distance = dir.sqrMagnitude;

                // No new point is set inside the stop distance, so the previous target stays in
                // place.
                if (_sqrStopDistance < distance)
                {
                    // dir / distance divides by the squared length, so the offset is
                    // _sqrStopDistance / |dir|. For example, with a stop distance of 0.5 and the
                    // player 5 away, the point sits 0.05 short of the player, not 0.5.
                    Vector3 point = target - (dir / distance) * _sqrStopDistance;
                    _controller.Point = point;
                }
            }
        }
    }
}
