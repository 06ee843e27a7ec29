using System;
using System.Linq;
using UnityEngine;

namespace Containers.Controllers
{
    /// <summary>
    /// The sizes a container can grow to, in order: Resources "ExtendableBackpackSettings".
    /// </summary>
    public class ExtendableBackpackSettings : ScriptableObject
    {
        [Serializable]
        public class Sizes
        {
            public string Uid;
            public int[] Steps = new int[0];
        }

        [SerializeField]
        private Sizes[] _containers = new Sizes[0];

        /// <summary>
        /// The first size above the current one, or 0 when there is none.
        /// </summary>
        public int NextSize(string uid, int length)
        {
            var sizes = _containers.FirstOrDefault(c => c.Uid == uid);
            if (sizes == null) return 0;
            return sizes.Steps.Where(s => s > length).DefaultIfEmpty(0).First();
        }
    }
}
