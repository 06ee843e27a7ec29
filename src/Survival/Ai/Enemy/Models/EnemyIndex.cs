using System;
using UnityEngine;

namespace Survival.Ai.Enemy.Models
{
    /// <summary>
    /// The uid of an enemy kind, such as "Crab"; damage dealt by the enemy is reported under it.
    /// </summary>
    [Serializable]
    public class EnemyIndex
    {
        [SerializeField]
        private string _uid;

        public string Uid
        {
            get { return _uid; }
        }

        public override string ToString()
        {
            return _uid;
        }
    }
}
