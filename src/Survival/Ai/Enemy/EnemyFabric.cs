using System.Collections.Generic;
using Survival.Ai.Components;
using Survival.Ai.Components.Behaviour;
using Survival.Ai.Enemy.Models;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// Builds enemies from their models and keeps the ones still alive in the scene.
    /// </summary>
    public class EnemyFabric
    {
        private const float REACTION = 0.5f;
        private const float LOCATE_RADIUS = 10f;
        private const float WALK_DISTANCE = 10f;
        private const float WALK_INTERVAL = 10f;

        private readonly DiContainer _container;
        private readonly List<GameObject> _enemies = new List<GameObject>();

        public EnemyFabric(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Enemies created here that are not yet destroyed.
        /// </summary>
        public List<GameObject> Enemies
        {
            get
            {
                _enemies.RemoveAll(enemy => enemy == null);
                return _enemies;
            }
        }

        /// <summary>
        /// A melee enemy of the model's kind: it wanders, chases the player it finds, attacks in
        /// range, takes damage through its Mortal and leaves a pick-up marker when it dies.
        /// </summary>
        public GameObject Create(EnemyModel model, Vector3 position, Transform parent)
        {
            var enemy = new GameObject(model.Index.Uid);
            // Built inactive, so no behaviour runs before it is injected and initialised.
            enemy.SetActive(false);
            enemy.transform.SetParent(parent, false);
            enemy.transform.position = position;
            enemy.layer = LayerMask.NameToLayer("Enemy");

            enemy.AddComponent<CharacterController>();
            enemy.AddComponent<Animator>().SetBool("Alive", true);
            enemy.AddComponent<AudioSource>();
            var mortal = enemy.AddComponent<Mortal>();
            var mover = enemy.AddComponent<Mover>();
            var persecutor = enemy.AddComponent<Persecutor>();
            var walker = enemy.AddComponent<WalkerRandom>();
            var locator = enemy.AddComponent<PlayerLocator>();
            var attacker = enemy.AddComponent<MeleeAttacker>();
            persecutor.enabled = false;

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
            attacker.Initialize(controller, animator, model, REACTION);

            enemy.SetActive(true);
            _enemies.Add(enemy);
            return enemy;
        }
    }
}
