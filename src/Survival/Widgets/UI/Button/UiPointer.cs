using UnityEngine;

namespace Survival.Widgets.UI.Button
{
    /// <summary>
    /// Screen-space helper for HUD markers: the screen centre and the main camera's projection.
    /// </summary>
    public class UiPointer
    {
        /// <summary>
        /// Centre of the screen in pixels, z = 0.
        /// </summary>
        public Vector3 UiPosition
        {
            get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return Camera.main.WorldToScreenPoint(position);
        }

        /// <summary>
        /// Clamps each component between the matching components of min and max.
        /// </summary>
        public static Vector3 ClampVector(Vector3 value, Vector3 min, Vector3 max)
        {
            return new Vector3(
                Mathf.Clamp(value.x, min.x, max.x),
                Mathf.Clamp(value.y, min.y, max.y),
                Mathf.Clamp(value.z, min.z, max.z));
        }
    }
}
