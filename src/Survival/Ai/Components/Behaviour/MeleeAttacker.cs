/*
 * Melee attacker whose DoAttack deals damage by signals. It takes range, speed and damage bounds
 * from the enemy model and fires Damage with the enemy uid and DamageWithPosition with its own
 * position.
 */
using System;
using Survival.Ai.Components.Interfaces;
using Survival.Ai.Enemy.Models;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Components.Behaviour
{
    public class MeleeAttacker : AttackerBase, IAttacker
    {
        [Inject]
        private Signals.Damage _damage;
        [Inject]
        private Signals.DamageWithPosition _damageWithPosition;

        private EnemyIndex _index;

        [SerializeField]
        private float _damageMin = 1f;
        [SerializeField]
        private float _damageMax = 1f;

        public void Initialize(IAlive alive, IAttackAnimation animation, EnemyModel model, float reaction)
        {
            Initialize(alive, animation, model.AttackRange, model.AttackSpeed, reaction);

            _damageMin = model.MinDamage;
            _damageMax = model.MaxDamage;
            _index = model.Index;
        }

        protected override void DoAttack()
        {
            // The upper bound of Next is exclusive, hence the +1; with min 3 and max 5 the damage
            // is 3, 4 or 5, and the casts cut off fractions.
            int damage = _random.Next((int)_damageMin, (int)_damageMax + 1);

            _damage.Fire(_index.Uid, damage);
            _damageWithPosition.Fire(_index.ToString(), damage, transform.position);
        }
    }
}
