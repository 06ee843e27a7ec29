using System;
using DG.Tweening;
using Things.Enums;

namespace Survival.Drawers
{
    /// <summary>
    /// The player's arms: draw an item, then swing it. The swing sound plays when the swing starts
    /// and the hit action runs when the swing lands, HIT_DELAY seconds later, unless the arms are
    /// disabled or swing again before that.
    /// </summary>
    public class ArmsDrawer
    {
        private const float HIT_DELAY = 0.3f;

        private string _drawn;
        private int _swing;

        public void Draw(string uid)
        {
            _drawn = uid;
        }

        /// <summary>
        /// Puts the item away and cancels a swing that has not landed yet.
        /// </summary>
        public void Disable()
        {
            _drawn = null;
            _swing++;
        }

        public void Use(ThingUse itemForPick, Action onHit, Action onSwing)
        {
            Swing(onHit, onSwing);
        }

        public void UseWeapon(string uid, Action onHit, Action onSwing)
        {
            if (_drawn != uid)
            {
                Draw(uid);
            }

            Swing(onHit, onSwing);
        }

        private void Swing(Action onHit, Action onSwing)
        {
            int swing = ++_swing;
            onSwing?.Invoke();
            DOVirtual.DelayedCall(HIT_DELAY, () =>
            {
                if (swing == _swing)
                {
                    onHit?.Invoke();
                }
            }, false);
        }
    }
}
