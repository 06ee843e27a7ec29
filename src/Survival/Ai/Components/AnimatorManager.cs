/*
 * Wraps the Animator on the given object behind the pause, move, alarm, attack, hit and death
 * calls of the AI. The constructor throws when there is no Animator, so later calls use it without
 * checks. Pause freezes the animator with speed 0 and restores speed 1. Alarm writes its parameter
 * only on a change, and GetHit triggers only while Alive is true, so after Die no hit reaction
 * plays.
 */
using Survival.Ai.Components.Interfaces;
using UnityEngine;

namespace Survival.Ai.Components
{
    public class AnimatorManager : IMortalAnimation, IAttackAnimation, IPause
    {
        private Animator _animator;
        private bool _alarm;

        public AnimatorManager(GameObject crab)
        {
            _animator = crab.GetComponent<Animator>();

            if (!_animator)
            {
                throw new System.NullReferenceException("[CrabAnimatorManager] Can't find Animator in " + crab.name);
            }
        }

        public bool Pause
        {
            set
            {
                if (_animator != null)
                {
                    _animator.speed = value ? 0 : 1;
                }
            }
        }

        public bool Move
        {
            get
            {
                return _animator.GetBool("Move");
            }

            set
            {
                _animator.SetBool("Move", value);
            }
        }

        public bool Alarm { set
            {
                if (value == _alarm)
                {
                    return;
                }

                _alarm = value;
                _animator.SetBool("Alarm", _alarm);
            }
        }

        public void Attack()
        {
            _animator.SetTrigger("Hit");
        }

        public void GetHit()
        {
            if (_animator.GetBool("Alive"))
            {
                _animator.SetTrigger("GetHit");
            }
        }

        public void Die()
        {
            _animator.SetBool("Alive", false);
        }

        public AnimatorStateInfo GetState()
        {
            return _animator.GetCurrentAnimatorStateInfo(0);
        }
    }
}
