using System;
using Markers.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Views
{
    /// <summary>
    /// The player's body in the world. On AutoMove it walks to the target, stops at the nearer of
    /// the two distances it is given, turns to the target with its camera (the eye, carried to the
    /// player) aimed at it, then runs the arrival action.
    /// </summary>
    public class Movement : MonoBehaviour
    {
        [SerializeField]
        private float _speed = 3f;

        [SerializeField]
        private float _eyeHeight = 1.6f;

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

            Vector3 aim = _target.position;
            transform.LookAt(new Vector3(aim.x, transform.position.y, aim.z));
            Transform eye = Camera.main.transform;
            eye.position = transform.position + Vector3.up * _eyeHeight;
            eye.LookAt(aim);

            Action onArrive = _onArrive;
            _target = null;
            _onArrive = null;
            onArrive?.Invoke();
        }
    }
}
