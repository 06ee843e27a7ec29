/*
 * Drives an AI creature's attacks on the object named Player. From OnEnable it polls CanAttack
 * every _timeCheck seconds after a first wait of _reaction, and each poll counts the cooldown down
 * and sets Attacking from the range test. Setting Attacking to true with no attack running and no
 * cooldown left turns the creature towards the player, triggers the animation and starts a
 * coroutine. After _attackDelay, that coroutine plays the sound and calls DoAttack, which
 * subclasses fill in. Polls do nothing until Initialize has run.
 */
using System;
using System.Collections;
using Survival.Ai.Components.Interfaces;
using UnityEngine;

namespace Survival.Ai.Components.Behaviour
{
    public class AttackerBase : MonoBehaviour, IPause
    {
        [SerializeField]
        private AudioClip _sound;

        [SerializeField]
        private float _timeForAttack = 1f;
        [SerializeField]
        private float _timeCheck = 0.05f;
        [SerializeField]
        private float _attackDelay = 0.3f;
        [SerializeField]
        private float _range = 2f;

        private float _sqrRange;
        private float _reaction;
        private IAlive _alive;

        protected Transform _player;
        protected System.Random _random;

        private IAttackAnimation _animation;
        private AudioSource _audioSource;
        private float _coolDown;
        private bool _inAttack;
        private bool _attacking;

        public bool Pause { protected get; set; }

        private bool Attacking
        {
            get
            {
                return _attacking;
            }

            set
            {
                _attacking = value;

                if (!_attacking)
                {
                    return;
                }

                if (_inAttack || _coolDown > 0)
                {
                    return;
                }

                // The cooldown is counted in poll ticks, not seconds, from the end of the delay.
                // For example, speed 1 gives 1s, and (1 - 0.3) / 0.05 gives 14 ticks. Together
                // with the 0.3s delay, one attack happens about every second.
                _coolDown = (_timeForAttack - _attackDelay) / _timeCheck;

                _inAttack = true;

                transform.LookAt(new Vector3(_player.transform.position.x, transform.position.y, _player.transform.position.z));
                _animation.Attack();
                StartCoroutine(StartAttack());
            }
        }

        public void Initialize(IAlive alive, IAttackAnimation animation, float range, float speed, float reaction)
        {
            // Seeded from the time since startup; subclasses draw damage rolls from it.
            _random = new System.Random(Mathf.RoundToInt(Time.realtimeSinceStartup * 16387f));
            _reaction = reaction;
            _alive = alive;
            _animation = animation;
            // Speed is attacks per second, e.g. speed 2 gives 0.5 s per attack.
            _timeForAttack = 1f / speed;
            _range = range;

            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
            }
        }

        private void Start()
        {
            // The player is looked up by name once; every poll then compares against its position.
            _player = GameObject.Find("Player").GetComponent<Transform>();
            _sqrRange = _range * _range;
        }

        public void SetEnable(bool enable)
        {
            enabled = enable;
        }

        private void OnEnable()
        {
            // Recomputed here as well as in Start, since OnEnable runs before Start and Initialize
            // may have changed _range.
            _sqrRange = _range * _range;
            // _reaction delays the first poll; OnDisable cancels polling, so SetEnable(false)
            // stops attacks.
            InvokeRepeating("CanAttack", _reaction, _timeCheck);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void CanAttack()
        {
            if (_alive == null)
            {
                return;
            }

            if (Pause || !_alive.Alive)
            {
                return;
            }

            // No ticks pass during the delay, nor while paused or dead because of the return
            // above.
            if (_coolDown > 0 && !_inAttack)
            {
                _coolDown--;
            }

            if (_player != null)
            {
                float sqrDistance = (_player.position - transform.position).sqrMagnitude;
                // Squared distances avoid a square root.
                Attacking = _sqrRange > sqrDistance;
            }
            else
            {
                Attacking = false;
            }
        }

        private IEnumerator StartAttack()
        {
            yield return new WaitForSeconds(_attackDelay);

            // Cleared before the checks so that an attack dropped below still lets the next one
            // start once the cooldown is done.
            _inAttack = false;

            // Re-checked after the delay: the latest poll must still have found the player in
            // range.
            if (!Attacking || !_alive.Alive || Pause)
            {
                yield break;
            }

            _audioSource.PlayOneShot(_sound);

            DoAttack();
        }

        protected virtual void DoAttack()
        {
        }
    }
}
