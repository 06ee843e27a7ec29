using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// Sounds of each held item: Resources "ArmsData".
    /// </summary>
    public class ArmsData : ScriptableObject
    {
        [Serializable]
        public class Sounds
        {
            public string Uid;
            /// <summary>
            /// Clip names for the swing (InAction), the hit (Action) and the pick-up (DoneOutAction).
            /// </summary>
            public string[] In = new string[0];
            public string[] Action = new string[0];
            public string[] Out = new string[0];
        }

        public List<Sounds> Items = new List<Sounds>();

        /// <summary>
        /// Null when the item has no sounds.
        /// </summary>
        public Sounds Get(string uid)
        {
            return Items.FirstOrDefault(s => s.Uid == uid);
        }
    }
}
