using Survival.Ai.Components.Interfaces;
using Survival.Ai.Enemy.Models;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Ai
{
    /// <summary>
    /// A shot of a ranged enemy: flies forward until it reaches the player, whom it damages, or
    /// until it has flown its distance. It stands still while paused.
    /// </summary>
    public class Bullet : MonoBehaviour, IPause
    {
        private const float HIT_RADIUS = 0.75f;

        [Inject]
        private Damage _damage;

        private float _speed;
        private int _damageAmount;
        private float _distance;
        private EnemyIndex _index;
        private float _flown;
        private bool _shot;
        private bool _pause;
        private Transform _player;

        public bool Pause
        {
            set { _pause = value; }
        }

        public void Shoot(float bulletSpeed, int damage, float bulletDistance, EnemyIndex index)
        {
            _speed = bulletSpeed;
            _damageAmount = damage;
            _distance = bulletDistance;
            _index = index;
            _flown = 0f;
            _shot = true;

            // The player is looked up once per shot. With no object named Player, the bullet only
            // flies out its distance.
            GameObject player = GameObject.Find("Player");
            _player = player != null ? player.transform : null;
        }

        private void Update()
        {
            if (!_shot || _pause)
            {
                return;
            }

            Vector3 from = transform.position;
            // Capped at what is left so the bullet never overshoots: speed 10, deltaTime 0.1,
            // distance 5 and flown 4.5 give a step of 0.5.
            float step = Mathf.Min(_speed * Time.deltaTime, _distance - _flown);
            Vector3 to = from + transform.forward * step;
            transform.position = to;
            _flown += step;

            // Tested against this frame's whole path, so a fast bullet cannot skip past the player
            // between frames.
            if (_player != null && DistanceToSegment(_player.position, from, to) <= HIT_RADIUS)
            {
                _shot = false;
                _damage.Fire(_index.Uid, _damageAmount);
                Destroy(gameObject);
                return;
            }

            if (_flown >= _distance)
            {
                _shot = false;
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// The nearest the bullet came to the point during this frame's flight.
        /// </summary>
        private static float DistanceToSegment(Vector3 point, Vector3 from, Vector3 to)
        {
            Vector3 segment = to - from;
            float sqrLength = segment.sqrMagnitude;
            // A zero-length path, as when deltaTime is zero, would divide by zero below.
            if (sqrLength <= 0f)
            {
                return Vector3.Distance(point, from);
            }

            // Example: a path from (0,0,0) to (0,0,2) and the point (1,0,1) give t 0.5 and a
            // distance of 1.
            float t = Mathf.Clamp01(Vector3.Dot(point - from, segment) / sqrLength);
            return Vector3.Distance(point, from + segment * t);
        }
    }
}
