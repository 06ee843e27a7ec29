using UnityEngine;

namespace Survival.Components
{
    /// <summary>
    /// Finds what the player looks at: a ray from the camera (or the "Player" object without one)
    /// straight ahead.
    /// </summary>
    public class Caster
    {
        /// <summary>
        /// The component of type T on the first object the ray hits within distance on the given
        /// layers, or on its parents; null when the ray hits nothing or the object has none.
        /// </summary>
        public T Cast<T>(float distance, LayerMask rayCastLayer) where T : class
        {
            Transform eye = Camera.main != null ? Camera.main.transform : FindPlayer();
            if (eye == null)
            {
                return null;
            }

            RaycastHit hit;
            if (!Physics.Raycast(new Ray(eye.position, eye.forward), out hit, distance, rayCastLayer))
            {
                return null;
            }

            for (Transform current = hit.collider.transform; current != null; current = current.parent)
            {
                T component = current.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }

            return null;
        }

        private static Transform FindPlayer()
        {
            GameObject player = GameObject.Find("Player");
            return player != null ? player.transform : null;
        }
    }
}
