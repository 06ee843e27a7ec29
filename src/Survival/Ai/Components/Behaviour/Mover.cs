/*
 * Moves an AI creature with its CharacterController towards the point set through Point. Each
 * LateUpdate first lets the controller check its move activity. Unless paused, idle or with the
 * CharacterController disabled, it then steps towards the point at _speed plus a constant downward
 * speed. It stops within _minDistance and reports moving to the controller through InMove, only on
 * changes. With water avoidance on, a new point starts motion only if the WaterAvoidance check
 * passes.
 */
using Survival.Ai.Components.Checkers;
using Survival.Ai.Components.Interfaces;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Components.Behaviour
{
    [RequireComponent(typeof(CharacterController))]
    public class Mover : MonoBehaviour, IMover, IPause
    {
        private const float GRAVITY = 9.8f;

        [SerializeField]
        private bool _waterAvoidanceOn;

        [Inject]
        private Signals.Swimming _swimming;

        private CharacterController _character;
        private IMoveController _controller;
        private ICheck _waterAvoidance;
        private float _minSqrDistance;
        private bool _inMove;
        private Vector3 _point;
        private bool _pause;

        public Vector3 Point { set
            {
                // Motion is decided before the new point is stored; Move later stops it on
                // arrival.
                SetMotion(!_waterAvoidanceOn || _waterAvoidance.Check());
                _point = value;
            }
        }

        [SerializeField]
        private float _speed = 1f;
        [SerializeField]
        private float _minDistance = 1f;

        public bool Pause { set
            {
                _pause = value;

                if (_pause && _inMove)
                {
                    SetMotion(false);
                }
            }
        }

        public void Initialize(IMoveController controller, float speed)
        {
            _controller = controller;
            _speed = speed;
            // Created here, so with water avoidance on Point needs Initialize to have run first.
            _waterAvoidance = new WaterAvoidance(gameObject, _swimming);
        }

        private void LateUpdate()
        {
            _controller.CheckMoveActivity();

            if (_pause || !_inMove || !_character.enabled)
            {
                return;
            }

            Move();
        }

        protected void Awake()
        {
            _character = GetComponent<CharacterController>();
            // Squared to compare with SqrMagnitude without a square root, e.g. 2 becomes 4.
            _minSqrDistance = _minDistance * _minDistance;
        }

        private void Move()
        {
            Vector3 target = _point;
            Vector3 dir = target - transform.position;

            bool arrived = Vector3.SqrMagnitude(dir) < _minSqrDistance;
            SetMotion(!arrived);

            if (arrived)
            {
                return;
            }

            // Gravity is added as a fixed downward speed of 9.8 per second, not as an
            // acceleration.
            dir = (dir.normalized * _speed + Vector3.down * GRAVITY);
            // Looking at the target at its own height turns the creature only around the vertical
            // axis.
            transform.LookAt(new Vector3(target.x, transform.position.y, target.z));
            _character.Move(dir * Time.deltaTime);
        }

        private void SetMotion(bool inMove)
        {
            if (_inMove != inMove)
            {
                _inMove = inMove;
                _controller.InMove = _inMove;
            }
        }
    }
}
