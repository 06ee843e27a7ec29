using System.Collections.Generic;
using UnityEngine;

namespace Survival.Ai.Enemy.Models
{
    /// <summary>
    /// Every enemy kind, read from the "EnemyModels" data file.
    /// </summary>
    public class EnemyModels : ScriptableObject
    {
        [SerializeField]
        private List<EnemyModel> _models = new List<EnemyModel>();

        public List<EnemyModel> GetAll()
        {
            return _models;
        }

        /// <summary>
        /// The model with this uid, or null.
        /// </summary>
        public EnemyModel Get(string uid)
        {
            return _models.Find(model => model.Index.Uid == uid);
        }
    }
}
