using UnityEngine;

namespace VolumetricFogAndMist
{
    /// <summary>
    /// The fog effect that the render components (IVolumetricFogRenderComponent) belong to.
    /// </summary>
    public class VolumetricFog : MonoBehaviour
    {
    }
}
