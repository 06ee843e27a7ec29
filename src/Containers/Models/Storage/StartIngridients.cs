using System.Collections.Generic;
using Things.Models;
using UnityEngine;

namespace Containers.Models.Storage
{
    /// <summary>
    /// The kit of a new run: Resources "StartIngridients".
    /// </summary>
    public class StartIngridients : ScriptableObject
    {
        /// <summary>
        /// The installer loads this asset from Resources by its type name, so the asset must be
        /// named StartIngridients.
        /// </summary>
        [SerializeField] private List<Ingredient> _backpack = new List<Ingredient>();
        [SerializeField] private Ingredient[] _belt = new Ingredient[0];
        [SerializeField] private int _startDublons;

        public List<Ingredient> Backpack { get { return _backpack; } }
        public Ingredient[] Belt { get { return _belt; } }
        public int StartDublons { get { return _startDublons; } }
    }
}
