/*
 * Render modes for UI particles, with Billboard at zero and therefore the default.
 */
using UnityEngine;

namespace UiParticles
{
    public enum UiParticleRenderMode
    {
        Billboard,
        StreachedBillboard
    }
}
