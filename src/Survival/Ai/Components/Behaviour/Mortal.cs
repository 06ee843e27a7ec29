/*
 * Health of an AI creature, built on DamageView. Initialize sets current and maximum health and
 * creates a health bar. Damage lowers health, plays the hit animation and updates the bar. At zero
 * or below it hides the bar, plays the death animation and leaves a pickup marker after
 * _timeForDying seconds. Destroy hands over to OnPickup.
 */
using System.Collections;
using Acme.Utils;
using DamageSystem;
using DamageSystem.HelthBar;
using DamageSystem.HealthBar;
using Installers;
using Survival.Ai.Components.Interfaces;
using Survival.Ai.Enemy;
using Survival.Ai.Enemy.Models;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Components.Behaviour
{
    public class Mortal : DamageView, IMortal
    {
        [Inject]
        private EnemyFabric _enemyFabric;

        [Inject]
        private HealthBarManager _barManager;

        private UIHealthBarPanel _healthBar;

        [SerializeField]
        private float _health = 1000f;
        [SerializeField]
        private float _maxHealth = 1000f;
        [SerializeField]
        private float _timeForDying = 1f;

        private IMortalAnimation _animator;

        public void Initialize(IMortalAnimation animator, float health)
        {
            _animator = animator;
            _health = health;
            // The maximum equals the starting health, so the bar starts full.
            _maxHealth = _health;

            _healthBar = _barManager.Create(gameObject);
        }

        public bool Damage(float damage)
        {
            // A disabled or already dying component ignores damage and reports that it did not kill.
            if (!enabled || _health <= 0)
            {
                return false;
            }

            // Runs before the subtraction, also for the killing hit.
            OnDamage();

            _health -= damage;
            _animator.GetHit();

            if (_health <= 0)
            {
                _healthBar.Show(false);
                // After death the bar stays hidden, and the health check at the top rejects
                // further hits.
                _healthBar.AvailableToShow = false;
                StartCoroutine(Die());

                return true;
            }
            else
            {
                // E.g. 250 of 1000 health sets the bar to 0.25.
                _healthBar.SetNormalizedValue(_health / _maxHealth);
                _healthBar.AvailableToShow = true;
                return false;
            }
        }

        private IEnumerator Die()
        {
            _animator.Die();
            yield return new WaitForSeconds(_timeForDying);

            CreateMarkerForPickUp();
        }

        public void Destroy()
        {
            OnPickup();
        }
    }
}
