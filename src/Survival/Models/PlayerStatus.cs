using Survival.Widgets.UI.Button;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// The player's three vitals with their settings: Resources "PlayerStatus".
    /// </summary>
    public class PlayerStatus : ScriptableObject
    {
        [SerializeField] private Status _health = new Status();
        [SerializeField] private Status _hunger = new Status();
        [SerializeField] private Status _thirst = new Status();

        public Status Health { get { return _health; } }
        public Status Hunger { get { return _hunger; } }
        public Status Thirst { get { return _thirst; } }

        /// <summary>
        /// By name: "Health", "Hunger" or "Thirst"; null for any other.
        /// </summary>
        public Status GetStatus(string statusName)
        {
            switch (statusName)
            {
                case "Health": return _health;
                case "Hunger": return _hunger;
                case "Thirst": return _thirst;
                default: return null;
            }
        }
    }
}
