using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Signals;
using Installers;
using Survival.Ai.Components;
using Survival.Ai.Components.Behaviour;
using Survival.Ai.Components.Interfaces;
using Survival.Ai.Enemy.Models;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// Builds enemies from their models and pauses the ones still in the scene with the game; one
    /// built during a pause starts paused.
    /// </summary>
    public class EnemyFabric
    {
        private const float REACTION = 0.5f;
        private const float LOCATE_RADIUS = 10f;
        private const float WALK_DISTANCE = 10f;
        private const float WALK_INTERVAL = 10f;

        private readonly DiContainer _container;
        private readonly Dictionary<GameObject, EnemyController> _enemies = new Dictionary<GameObject, EnemyController>();
        private bool _isPause;

        public EnemyFabric(DiContainer container, Pause pause)
        {
            _container = container;
            pause.Listen(OnPause);
        }

        /// <summary>
        /// An enemy of the model's kind: it wanders, chases the player it finds, attacks in range
        /// (a bullet when the model spits), takes damage through its Mortal and leaves a pick-up
        /// marker when it dies.
        /// </summary>
        public GameObject Create(EnemyModel model, Vector3 position, Transform parent)
        {
            var enemy = new GameObject(model.Index.Uid);
            // Built inactive, so no behaviour runs before it is injected and initialised.
            enemy.SetActive(false);
            enemy.transform.SetParent(parent, false);
            enemy.transform.position = position;
            enemy.layer = LayerMask.NameToLayer("Enemy");

            // The pivot is at the feet, where the walker's points on the ground are.
            enemy.AddComponent<CharacterController>().center = Vector3.up;
            enemy.AddComponent<Animator>().SetBool("Alive", true);
            var mortal = enemy.AddComponent<Mortal>();
            var mover = enemy.AddComponent<Mover>();
            var persecutor = enemy.AddComponent<Persecutor>();
            var walker = enemy.AddComponent<WalkerRandom>();
            var locator = enemy.AddComponent<PlayerLocator>();
            persecutor.enabled = false;

            // The attacker sits on a child of the enemy, with its sound and, when ranged, its
            // fire point and bullet prefab.
            AttackerBase attacker = model.RangeSpitting > 0
                ? (AttackerBase)Prefabs.View<RangeAttacker>("Body")
                : Prefabs.View<MeleeAttacker>("Body");
            attacker.gameObject.AddComponent<AudioSource>();
            attacker.transform.SetParent(enemy.transform, false);
            attacker.gameObject.SetActive(true);

            _container.Inject(mortal);
            _container.Inject(mover);
            _container.Inject(attacker);

            var animator = new AnimatorManager(enemy);
            var controller = new EnemyController(animator, mover, persecutor, walker, locator, attacker);

            mortal.Initialize(controller, model.Health);
            mover.Initialize(controller, model.Speed);
            persecutor.Initialize(mover, REACTION);
            walker.Initialize(mover, WALK_DISTANCE, WALK_INTERVAL);
            locator.InitializeLocator(controller, LOCATE_RADIUS);
            ((IAttacker)attacker).Initialize(controller, animator, model, REACTION);

            enemy.SetActive(true);
            if (_isPause)
            {
                controller.Pause = true;
            }
            _enemies[enemy] = controller;
            return enemy;
        }

        private void OnPause(bool pause)
        {
            _isPause = pause;
            foreach (var enemy in _enemies.Keys.ToList())
            {
                if (enemy == null)
                {
                    _enemies.Remove(enemy);
                }
                else
                {
                    _enemies[enemy].Pause = pause;
                }
            }
        }
    }
}
