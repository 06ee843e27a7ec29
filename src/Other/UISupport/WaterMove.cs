using UnityEngine;

namespace Other.UISupport
{
    /// <summary>
    /// Marks the world object that moves with the water; marker arrows are parented under it.
    /// </summary>
    public class WaterMove : MonoBehaviour
    {
    }
}
