using System;

namespace Survival.Weapon.Models
{
    /// <summary>
    /// Stats of one melee weapon; Uid is its item uid.
    /// </summary>
    [Serializable]
    public class WeaponModel
    {
        public string Uid;
        public float MinDamage;
        public float MaxDamage;
        public float Range;
        /// <summary>
        /// Seconds between two swings.
        /// </summary>
        public float TimeForAttack;
    }
}
