using System.Collections.Generic;
using System.Linq;
using Construct.Model;
using Survival.Controllers;
using UnityEngine;

namespace Construct.Controllers
{
    /// <summary>
    /// The buildable elements: Resources "Constructions"; Stations holds the data of those that
    /// are stations (named by the construction's uid), their upgrades and recipes.
    /// </summary>
    public class Constructions : ScriptableObject
    {
        public List<Construction> List = new List<Construction>();
        public List<StationInstance> Stations = new List<StationInstance>();

        /// <summary>
        /// Null when no element has the uid.
        /// </summary>
        public Construction Find(string uid)
        {
            return List.FirstOrDefault(c => c.Uid == uid);
        }
    }
}
