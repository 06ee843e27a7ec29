using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// Health restored by a video, by Canopy level: Resources "HealthRegenerationSettings".
    /// </summary>
    public class HealthRegenerationSettings : ScriptableObject
    {
        /// <summary>
        /// Index 0 is without a Canopy (level -1), index i + 1 is Canopy level i.
        /// </summary>
        [SerializeField]
        private int[] _amounts = new int[0];

        /// <summary>
        /// Levels past the table get its last amount.
        /// </summary>
        public int GetAmountRegeneration(int currentLevel)
        {
            if (_amounts.Length == 0) return 0;
            return _amounts[Mathf.Clamp(currentLevel + 1, 0, _amounts.Length - 1)];
        }
    }
}
