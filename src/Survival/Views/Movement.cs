using System;
using System.Collections;
using InteractableInterface.Signals;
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
        private float _lockedUntil;

        /// <summary>
        /// PlayerLookAt turns the player and its camera to face a point; while LockInput holds, AutoMove
        /// is ignored.
        /// Listens on injection, so a look fired while the scene starts is not missed.
        /// </summary>
        [Inject]
        private void ListenLook(PlayerLookAt playerLookAt, LockInput lockInput)
        {
            playerLookAt.Listen(OnPlayerLookAt);
            lockInput.Listen(time => _lockedUntil = Time.time + time);
        }

        private void OnPlayerLookAt(Vector3 point, float time)
        {
            StartCoroutine(Turn(point, time));
        }

        /// <summary>
        /// Turns the body about the vertical, and the camera carried to the player's eye, from their
        /// facing to the point over the time.
        /// </summary>
        private IEnumerator Turn(Vector3 point, float time)
        {
            Vector3 direction = point - transform.position;
            direction.y = 0f;
            Vector3 from = transform.forward;
            Transform eye = Camera.main.transform;
            eye.position = transform.position + Vector3.up * _eyeHeight;
            Vector3 eyeFrom = eye.forward;
            Vector3 eyeTo = (point - eye.position).normalized;
            for (var t = 0f; t < time; t += Time.deltaTime)
            {
                transform.forward = Vector3.Lerp(from, direction.normalized, t / time);
                eye.forward = Vector3.Lerp(eyeFrom, eyeTo, t / time);
                yield return null;
            }
            transform.forward = direction;
            eye.forward = eyeTo;
        }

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
            if (Time.time < _lockedUntil) return;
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
