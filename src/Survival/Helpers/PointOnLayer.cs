using UnityEngine;

namespace Survival.Helpers
{
    /// <summary>
    /// Picks points on the surface of a layer.
    /// </summary>
    public static class PointOnLayer
    {
        /// <summary>
        /// A random point of the ring between minDistance and maxDistance around the centre, dropped
        /// onto the layer by a ray cast down from height above it. Up to attempts points are tried;
        /// when none lands on the layer the centre is returned.
        /// </summary>
        public static Vector3 RandomInCircle(string layer, Vector3 center, float maxDistance, float minDistance, int attempts, int height)
        {
            int mask = LayerMask.GetMask(layer);
            for (int i = 0; i < attempts; i++)
            {
                float angle = Random.Range(0f, Mathf.PI * 2f);
                float radius = Random.Range(minDistance, maxDistance);
                Vector3 point = center + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * radius;

                RaycastHit hit;
                if (Physics.Raycast(point + Vector3.up * height, Vector3.down, out hit, height * 2f, mask))
                {
                    return hit.point;
                }
            }

            return center;
        }
    }
}
