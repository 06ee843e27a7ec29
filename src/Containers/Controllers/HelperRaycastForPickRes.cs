using Markers.Models;
using UnityEngine;

namespace Containers.Controllers
{
    /// <summary>
    /// Casts a ray through the screen centre and reports the island resource it hits and the use that
    /// resource needs.
    /// </summary>
    public class HelperRaycastForPickRes
    {
        private const float Distance = 3f;

        private RaycastHit _hit;
        private bool _isHit;

        /// <summary>
        /// Casts again; true when a resource is in reach.
        /// </summary>
        public bool IsRayCast()
        {
            var ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
            _isHit = Physics.Raycast(ray, out _hit, Distance) && _hit.collider.GetComponent<ResOnIslandComponentMarker>() != null;
            return _isHit;
        }

        public Collider GetCollider()
        {
            return _isHit ? _hit.collider : null;
        }

        public Vector3 GetHitPoint()
        {
            return _hit.point;
        }

        /// <summary>
        /// Name of the tool use the aimed resource needs ("PickAxe", "None"...), empty when nothing
        /// is aimed at.
        /// </summary>
        public string GetUseItem()
        {
            return _isHit ? _hit.collider.GetComponent<ResOnIslandComponentMarker>().Tool : string.Empty;
        }
    }
}
