/*
 * Enums that choose fog options: void shape, transparency handling, depth scope, presets, lighting
 * model, shadow baking, and fog area shape, following and sorting. It also holds an internal
 * contract for render components tied to a VolumetricFog. Most enums take implicit values from
 * zero, while FOG_PRESET and FOG_AREA_TOPOLOGY set their values explicitly.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Profiling;
using UnityEngine.Assertions;
using UnityEngine.Events;

namespace VolumetricFogAndMist {
    public enum FOG_VOID_TOPOLOGY {
        Sphere,
        Box
    }

    public enum TRANSPARENT_MODE {
        None,
        Blend
    }

    public enum COMPUTE_DEPTH_SCOPE {
        OnlyTreeBillboards,
        EverythingInLayer,
        TreeBillboardsAndTransparentObjects
    }

    /// <summary>
    /// Preset values are explicit and have gaps, so only the listed numbers map to a named preset.
    /// For example, 12 cast to this enum names no member.
    /// </summary>
    public enum FOG_PRESET {
        Clear = 0,
        Mist = 10,
        WindyMist = 11,
        LowClouds = 20,
        SeaClouds = 21,
        GroundFog = 30,
        FrostedGround = 31,
        FoggyLake = 32,
        Fog = 41,
        HeavyFog = 42,
        SandStorm1 = 50,
        Smoke = 51,
        ToxicSwamp = 52,
        SandStorm2 = 53,
        WorldEdge = 200,
        Custom = 1000
    }

    public enum SPSR_BEHAVIOUR {
        AutoDetectInEditor,
        ForcedOn,
        ForcedOff
    }

    public enum SUN_SHADOWS_BAKE_MODE {
        Realtime,
        Discrete
    }

    public enum LIGHTING_MODEL {
        Classic,

        Natural,

        SingleLight
    }

    /// <summary>
    /// Starting at one leaves zero, the enum's default, matching neither Sphere nor Box.
    /// </summary>
    public enum FOG_AREA_TOPOLOGY {
        Sphere = 1, // avoid to use 0
        Box = 2
    }
    public enum FOG_AREA_FOLLOW_MODE {
        FullXYZ,
        RestrictToXZPlane
    }

    public enum FOG_AREA_SORTING_MODE {
        DistanceToCamera,
        Altitude,
        Fixed
    }

    /// <summary>
    /// The interface has no access modifier, so it is internal to its assembly.
    /// </summary>
    interface IVolumetricFogRenderComponent {
        VolumetricFog fog { get; set; }
        void DestroySelf();
    }

}
