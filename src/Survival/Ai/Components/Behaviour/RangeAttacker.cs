/*
 * Ranged attacker whose DoAttack spawns a bullet. Initialize takes spitting range, attack speed,
 * damage bounds, bullet speed and index from the enemy model. It falls back to its own transform
 * as fire point and parents bullets to its parent's parent. Each attack rolls integer damage and
 * spawns a bullet at the fire point, facing the player. The bullet is injected and shot, and it is
 * kept in a list so pausing the attacker also pauses its bullets.
 */
using System;
using Boo.Lang;
using Survival.Ai.Components.Interfaces;
using Survival.Ai.Enemy.Models;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Components.Behaviour
{
    public class RangeAttacker : AttackerBase, IAttacker
    {
        [SerializeField]
        private Bullet _bulletPrefab;
        [SerializeField]
        private Transform _firePoint;

        private Transform _bulletParent;

        private EnemyIndex _index;

        [Inject]
        private DiContainer _diContainer;

        [SerializeField]
        private float _damageMin = 1f;
        [SerializeField]
        private float _damageMax = 1f;
        [SerializeField]
        private float _bulletSpeed = 1f;
        [SerializeField]
        private float _bulletDistance = 15f;

        private List<IPause> _bullets = new List<IPause>();

        /// <summary>
        /// Declared with new, so it runs only through a RangeAttacker reference; setting Pause
        /// through an AttackerBase reference pauses the creature but not its bullets.
        /// </summary>
        public new bool Pause
        {
            set
            {
                base.Pause = value;
                foreach (IPause bullet in _bullets)
                {
                    bullet.Pause = value;
                }
            }
        }

        public void Initialize(IAlive alive, IAttackAnimation animation, EnemyModel model, float reaction)
        {
            Initialize(alive, animation, model.RangeSpitting, model.AttackSpeed, reaction);

            _damageMin = model.MinDamage;
            _damageMax = model.MaxDamage;
            _bulletSpeed = model.BulletSpeed;
            _index = model.Index;

            if (_firePoint == null)
            {
                _firePoint = transform;
                Debug.LogErrorFormat("[{0}] in {1} prefab Fire Point field is null", GetType(), transform.parent.name);
            }

            _bulletParent = transform.parent.transform.parent;
        }

        protected override void DoAttack()
        {
            // Integer roll with an inclusive maximum, e.g. bounds 2 and 4 give 2, 3 or 4.
            int damage = _random.Next((int)_damageMin, (int)_damageMax + 1);
            // The direction is measured from the creature's position, not from the fire point.
            Vector3 dir = _player.position - transform.position;
            Vector3 at = _firePoint.position;

            Bullet bullet = Instantiate(_bulletPrefab, at, Quaternion.LookRotation(dir), _bulletParent);

            // Injected before Shoot so the bullet's dependencies are present when it starts.
            _diContainer.Inject(bullet);
            _bullets.Add(bullet);
            bullet.Shoot(_bulletSpeed, damage, _bulletDistance, _index);
        }
    }
}
