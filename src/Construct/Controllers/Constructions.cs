using System.Collections.Generic;
using System.Linq;
using Construct.Model;
using UnityEngine;

namespace Construct.Controllers
{
    /// <summary>
    /// The buildable elements: Resources "Constructions".
    /// </summary>
    public class Constructions : ScriptableObject
    {
        public List<Construction> List = new List<Construction>();

        /// <summary>
        /// Null when no element has the uid.
        /// </summary>
        public Construction Find(string uid)
        {
            return List.FirstOrDefault(c => c.Uid == uid);
        }
    }
}
