using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Survival.Weapon.Models
{
    /// <summary>
    /// The melee weapons: Resources "WeaponModels".
    /// </summary>
    public class WeaponModels : ScriptableObject
    {
        public List<WeaponModel> List = new List<WeaponModel>();

        /// <summary>
        /// Null when the item is no weapon.
        /// </summary>
        public WeaponModel Get(string uid)
        {
            return List.FirstOrDefault(w => w.Uid == uid);
        }
    }
}
