using Survival.Islands.ResOnIsland.Model;
using UnityEngine;

namespace Markers.Models
{
    /// <summary>
    /// Marks a scene object as a resource of the island: its kind and the tool that harvests it.
    /// </summary>
    public class ResOnIslandComponentMarker : MonoBehaviour
    {
        [SerializeField]
        private ResType _type;

        [SerializeField]
        private string _tool;

        public ResType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Tool
        {
            get { return _tool; }
            set { _tool = value; }
        }
    }
}
