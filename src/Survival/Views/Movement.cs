using System;
using Markers.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Views
{
    /// <summary>
    /// The player's body in the world. On AutoMove it walks to the target, stops at the nearer of
    /// the two distances it is given, then runs the arrival action.
    /// </summary>
    public class Movement : MonoBehaviour
    {
        [SerializeField]
        private float _speed = 3f;

        [Inject]
        private AutoMove _autoMove;

        private Transform _target;
        private float _stopDistance;
        private Action _onArrive;

        private void Start()
        {
            _autoMove.Listen(OnAutoMove);
        }

        private void OnDestroy()
        {
            if (_autoMove != null)
            {
                _autoMove.Unlisten(OnAutoMove);
            }
        }

        private void OnAutoMove(Transform target, float distance, float stopDistance, Action onArrive)
        {
            _target = target;
            _stopDistance = Mathf.Min(distance, stopDistance);
            _onArrive = onArrive;
        }

        private void Update()
        {
            if (_target == null)
            {
                return;
            }

            Vector3 dir = _target.position - transform.position;
            dir.y = 0f;
            float left = dir.magnitude - _stopDistance;
            if (left > 0f)
            {
                transform.position += dir.normalized * Mathf.Min(_speed * Time.deltaTime, left);
                if (left > _speed * Time.deltaTime)
                {
                    return;
                }
            }

            Action onArrive = _onArrive;
            _target = null;
            _onArrive = null;
            onArrive?.Invoke();
        }
    }
}
