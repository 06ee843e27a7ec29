using System;
using UnityEngine;

namespace Survival.Ai.Enemy.Models
{
    /// <summary>
    /// The stats of one enemy kind.
    /// </summary>
    [Serializable]
    public class EnemyModel
    {
        [SerializeField]
        private EnemyIndex _index;
        [SerializeField]
        private string _markerIcon;
        /// <summary>
        /// These defaults hold only for a new model; values saved in the asset override them.
        /// </summary>
        [SerializeField]
        private float _health = 100f;
        [SerializeField]
        private float _speed = 1f;
        [SerializeField]
        private float _attackRange = 2f;
        /// <summary>
        /// Per second, so the time between attacks is 1 / AttackSpeed: 2 gives 0.5 s.
        /// </summary>
        [SerializeField]
        private float _attackSpeed = 1f;
        [SerializeField]
        private float _minDamage = 1f;
        [SerializeField]
        private float _maxDamage = 1f;
        [SerializeField]
        private float _bulletSpeed = 1f;
        /// <summary>
        /// No default, so it stays zero, which marks a melee enemy.
        /// </summary>
        [SerializeField]
        private float _rangeSpitting;

        public EnemyIndex Index { get { return _index; } }
        public string MarkerIcon { get { return _markerIcon; } }
        public float Health { get { return _health; } }
        public float Speed { get { return _speed; } }
        public float AttackRange { get { return _attackRange; } }

        /// <summary>
        /// Attacks per second.
        /// </summary>
        public float AttackSpeed { get { return _attackSpeed; } }
        public float MinDamage { get { return _minDamage; } }
        public float MaxDamage { get { return _maxDamage; } }
        public float BulletSpeed { get { return _bulletSpeed; } }

        /// <summary>
        /// Range of a spitting (ranged) enemy; zero for melee enemies.
        /// </summary>
        public float RangeSpitting { get { return _rangeSpitting; } }
    }
}
