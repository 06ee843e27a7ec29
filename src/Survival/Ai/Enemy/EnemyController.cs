/*
 * Ties one enemy's parts together through the interfaces it implements: the locator sets Locate
 * and LocateTarget, the mover sets InMove and calls CheckMoveActivity, and the mortal side calls
 * GetHit and Die. _locate holds the locator's latest answer and _chasing the mode last applied, so
 * the persecutor and walker are switched only when that answer changes. Die clears both flags'
 * sources and turns every behaviour off. Pause is passed on to the animator, mover, locator and
 * attacker.
 */
using Survival.Ai.Components;
using Survival.Ai.Components.Behaviour;
using Survival.Ai.Components.Interfaces;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// Ties one enemy's behaviours together: it walks at random until the locator finds the
    /// player, then chases; the mover's motion drives the walk animation; death stops everything.
    /// </summary>
    public class EnemyController : IAlive, IMoveController, ILocatorController, IMortalAnimation, IPause
    {
        private readonly AnimatorManager _animator;
        private readonly Mover _mover;
        private readonly Persecutor _persecutor;
        private readonly WalkerRandom _walker;
        private readonly PlayerLocator _locator;
        private readonly AttackerBase _attacker;

        private bool _alive = true;
        private bool _locate;
        /// <summary>
        /// Starts false, so the first poll that finds the player located turns the chase on.
        /// </summary>
        private bool _chasing;

        public EnemyController(AnimatorManager animator, Mover mover, Persecutor persecutor, WalkerRandom walker,
            PlayerLocator locator, AttackerBase attacker)
        {
            _animator = animator;
            _mover = mover;
            _persecutor = persecutor;
            _walker = walker;
            _locator = locator;
            _attacker = attacker;
        }

        public bool Alive
        {
            get { return _alive; }
        }

        public bool InMove
        {
            set { _animator.Move = value; }
        }

        public bool Locate
        {
            set
            {
                _locate = value;
                _animator.Alarm = value;
            }
        }

        public UnityEngine.Vector3 LocateTarget
        {
            set
            {
                // Once dead, a late report from the locator no longer gives the mover a new point.
                if (_alive)
                {
                    _mover.Point = value;
                }
            }
        }

        public bool Pause
        {
            set
            {
                _animator.Pause = value;
                _mover.Pause = value;
                _locator.Pause = value;
                // A ranged attacker's own Pause also reaches its bullets.
                var rangeAttacker = _attacker as RangeAttacker;
                if (rangeAttacker != null)
                {
                    rangeAttacker.Pause = value;
                }
                else
                {
                    _attacker.Pause = value;
                }
            }
        }

        /// <summary>
        /// Polled by the mover every frame: switches between the random walk and the chase when
        /// the locator's answer changed.
        /// </summary>
        public void CheckMoveActivity()
        {
            // Example: alive with the player located gives chase true while _chasing is false, so
            // the persecutor is enabled and the walker disabled; later polls with the same answer
            // return early.
            bool chase = _alive && _locate;
            if (chase == _chasing)
            {
                return;
            }

            _chasing = chase;
            _persecutor.enabled = chase;
            // The _alive test keeps the random walk off after death, even though the chase has
            // ended.
            _walker.enabled = _alive && !chase;
        }

        public void GetHit()
        {
            _animator.GetHit();
        }

        public void Die()
        {
            _alive = false;
            // Clearing _locate makes any later poll compute chase as false.
            _locate = false;
            _animator.Die();
            _mover.Pause = true;
            _persecutor.enabled = false;
            _walker.enabled = false;
            _locator.enabled = false;
            _attacker.SetEnable(false);
        }
    }
}
