using System;
using System.Linq;
using Survival.Controllers;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// What the player gets back after each kind of respawn: Resources "StatusesSettings".
    /// </summary>
    public class StatusesSettings : ScriptableObject
    {
        [Serializable]
        public class Respawn
        {
            public RespawnType Type;
            /// <summary>
            /// Fraction of maximum health, 0.5 gives half.
            /// </summary>
            public float Health;
            public int Hunger;
            public int Thirst;
            /// <summary>
            /// Dublons the respawn costs.
            /// </summary>
            public int Cost;
        }

        [SerializeField]
        private Respawn[] _respawns = new Respawn[0];

        /// <summary>
        /// A type without an entry respawns with full health and nothing else.
        /// </summary>
        public Respawn GetRespawn(RespawnType respawnType)
        {
            return _respawns.FirstOrDefault(r => r.Type == respawnType) ?? new Respawn {Type = respawnType, Health = 1f};
        }
    }
}
