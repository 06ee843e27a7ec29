using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Signals;
using DamageSystem;
using DamageSystem.HealthBar;
using Markers;
using Markers.Models;
using Markers.Signals;
using Survival.Ai;
using Survival.Ai.Components.Behaviour;
using Survival.Ai.Enemy;
using Survival.Ai.Enemy.Models;
using Survival.Models;
using Survival.Signals;
using Survival.Widgets.UI.Button;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnemiesTests : SceneTest
    {
        private readonly List<(string Kind, int Amount)> _damage = new List<(string, int)>();

        /// <summary>
        /// Starts the scene and subscribes to Damage before the enemy exists, so damage from its
        /// first frame is recorded too.
        /// </summary>
        private GameObject Spawn(string kind, float x, float z)
        {
            Start();
            Get<Damage>().Listen((k, a) => _damage.Add((k, a)));
            return Get<EnemyFabric>().Create(Get<EnemyModels>().Get(kind), new Vector3(x, 0f, z), null);
        }

        private int Health => Get<PlayerStatus>().Health.Value;

        /// <summary>
        /// Total damage signalled by one enemy kind; 0 when it dealt none.
        /// </summary>
        private int Dealt(string kind) => _damage.Where(d => d.Kind == kind).Sum(d => d.Amount);

        private static Animator Anim(GameObject enemy) => enemy.GetComponent<Animator>();

        /// <summary>
        /// Steps at most 150 frames and returns null if no Bullet appeared by then.
        /// </summary>
        private static Bullet StepUntilBullet()
        {
            for (int i = 0; i < 150 && Object.FindObjectOfType<Bullet>() == null; i++) FrameDriver.Step();
            return Object.FindObjectOfType<Bullet>();
        }

        [Fact]
        public void Wanders_to_a_point_on_the_island()
        {
            var crab = Spawn("Crab", 30f, 0f);
            bool moved = false;
            // Stops once the crab has started and then finished a walk, or after 600 frames; moved
            // records that Move was set at least once.
            for (int i = 0; i < 600 && !(moved && !Anim(crab).GetBool("Move")); i++)
            {
                FrameDriver.Step();
                moved |= Anim(crab).GetBool("Move");
            }
            var point = Field<Vector3>(crab.GetComponent<Mover>(), "_point");
            Assert.True(moved);
            Assert.False(Anim(crab).GetBool("Move"));
            Assert.Equal(-0.5f, point.y, 3);
            // The wander point is 2 to 10 units from the spawn point lowered to y -0.5.
            Assert.InRange(Vector3.Distance(point, new Vector3(30f, -0.5f, 0f)), 2f, 10f);
            Assert.InRange(Vector3.Distance(crab.transform.position, point), 0f, 1f);
            Assert.Equal(-0.5f, crab.transform.position.y, 3);

            for (int i = 0; i < 400 && !Anim(crab).GetBool("Move"); i++) FrameDriver.Step();
            Assert.NotEqual(point, Field<Vector3>(crab.GetComponent<Mover>(), "_point"));
            Vector3 from = crab.transform.position;
            FrameDriver.Step();
            // Walking speed is 2 units a second; at a deltaTime of 0.02 one frame moves 0.04.
            Assert.Equal(2f * Time.deltaTime, Vector3.Distance(from, crab.transform.position), 3);
        }

        [Fact]
        public void Chases_the_located_player_until_lost()
        {
            var crab = Spawn("Crab", 0f, 6f);
            FrameDriver.Run(1f);
            Assert.True(Anim(crab).GetBool("Alarm"));
            Assert.True(crab.GetComponent<Persecutor>().enabled);
            Assert.False(crab.GetComponent<WalkerRandom>().enabled);
            // After a second the crab has closed in to z 2.5–5 from its spawn at z 6, without
            // hitting yet.
            Assert.InRange(crab.transform.position.z, 2.5f, 5f);
            Assert.Equal(0, Dealt("Crab"));

            // Moving the player 30 units away makes it lost, so the crab wanders again.
            GameObject.Find("Player").transform.position = new Vector3(0f, 0f, -30f);
            FrameDriver.Run(1f);
            Assert.False(Anim(crab).GetBool("Alarm"));
            Assert.True(crab.GetComponent<WalkerRandom>().enabled);

            // Locating takes more than one frame: even a crab spawned on the player has no alarm
            // after a single step.
            var near = Get<EnemyFabric>().Create(Get<EnemyModels>().Get("Crab"), GameObject.Find("Player").transform.position, null);
            FrameDriver.Step();
            Assert.False(Anim(near).GetBool("Alarm"));
        }

        [Fact]
        public void Melee_hits_the_player()
        {
            var crab = Spawn("Crab", 0f, 2f);
            var hits = new List<float>();
            Get<DamageWithPosition>().Listen((k, a, p) => hits.Add(Time.time));
            int before = Health;
            FrameDriver.Run(2.5f);
            Assert.True(hits.Count >= 2);
            // Attack speed 1: one hit a second, the wind-up included.
            Assert.All(hits.Zip(hits.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 0.95f, 1.1f));
            // Each hit deals 3 to 6, so 2 hits give 6 to 12, and health drops by exactly the
            // amount dealt.
            Assert.InRange(Dealt("Crab"), 3 * hits.Count, 6 * hits.Count);
            Assert.Equal(before - Dealt("Crab"), Health);
        }

        [Fact]
        public void Attack_is_dropped_when_the_player_leaves_during_the_wind_up()
        {
            var crab = Spawn("Crab", 0f, 1.2f);
            var attacker = crab.GetComponentInChildren<AttackerBase>();
            // Waits up to 60 frames for the wind-up; the crab at z 1.2 then faces -z.
            for (int i = 0; i < 60 && !Field<bool>(attacker, "_inAttack"); i++) FrameDriver.Step();
            Assert.True(Field<bool>(attacker, "_inAttack"));
            Assert.Equal(-1f, attacker.transform.forward.z, 3);
            GameObject.Find("Player").transform.position = new Vector3(0f, 0f, -30f);
            FrameDriver.Run(1f);
            Assert.Equal(0, Dealt("Crab"));
        }

        [Fact]
        public void Ranged_bullet_flies_and_hits()
        {
            Spawn("SpittingCrab", 0f, 7f);
            var bullet = StepUntilBullet();
            Assert.NotNull(bullet);
            Assert.Equal(0, Dealt("SpittingCrab"));
            FrameDriver.Run(1f);
            // Unity's overloaded == gives true for a destroyed object, which a plain null check
            // would miss.
            Assert.True(bullet == null);
            Assert.InRange(Dealt("SpittingCrab"), 2, 4);
        }

        [Fact]
        public void Pause_stops_bullets_motion_attacks_and_animator()
        {
            var spitter = Spawn("SpittingCrab", 0f, 8.5f);
            var bullet = StepUntilBullet();
            // Paused only once a bullet is in flight, so the frozen bullet can be checked.
            Get<Pause>().Fire(true);
            Vector3 shot = bullet.transform.position, at = spitter.transform.position;
            FrameDriver.Run(3f);
            Assert.Equal(shot, bullet.transform.position);
            Assert.Equal(at, spitter.transform.position);
            Assert.Equal(0f, Anim(spitter).speed);
            Assert.Equal(0, Dealt("SpittingCrab"));

            Get<Pause>().Fire(false);
            FrameDriver.Run(1f);
            Assert.True(bullet == null);
            Assert.Equal(1f, Anim(spitter).speed);
            Assert.NotEqual(0, Dealt("SpittingCrab"));
        }

        [Fact]
        public void Dies_leaves_a_marker_and_is_picked_up()
        {
            var crab = Spawn("Crab", 0f, 2f);
            Marker marker = null;
            bool removed = false;
            Get<ListenMarker>().Listen(m => marker = m);
            Get<UnlistenMarker>().Listen(m => removed = m == marker);
            // Damage to the attacker child object kills the whole crab.
            Get<DamageManager>().DoDamage(crab.GetComponentInChildren<AttackerBase>().gameObject, 100f);
            // A hit during the death animation is no second kill.
            Assert.False(crab.GetComponent<Mortal>().Damage(100f));
            Assert.False(Anim(crab).GetBool("Alive"));
            Assert.False(Field<UIHealthBarPanel>(crab.GetComponent<Mortal>(), "_healthBar").gameObject.activeSelf);

            Vector3 at = crab.transform.position;
            // The marker appears between 0.9 and 1.1 seconds after death, and the body stays where
            // it died.
            FrameDriver.Run(0.9f);
            Assert.Null(marker);
            FrameDriver.Run(0.2f);
            Assert.NotNull(marker);
            Assert.Equal(at, crab.transform.position);
            Assert.Equal(0, Dealt("Crab"));

            // Clicking the marker's panel picks it up: UnlistenMarker gets that same marker and
            // the crab is destroyed a frame later.
            Field<Dictionary<string, UIMarkerPanel>>(Get<UIHudMarkerView>(), "_objects")[marker.Uid].GetComponent<UISimpleButton>().Click();
            FrameDriver.Step();
            Assert.True(removed);
            Assert.True(crab == null);
        }
    }
}
