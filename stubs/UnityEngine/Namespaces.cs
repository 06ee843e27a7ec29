// Stand-in for the Unity engine (plain .NET): SceneManagement, Serialization, Rendering, Profiling, Assertions.
// The game imports the last three but uses none of their types: one empty type keeps each namespace.
using System;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    /// <summary>One scene at a time; loading another unloads every object not kept by DontDestroyOnLoad.</summary>
    public static partial class SceneManager
    {
        internal static string ActiveName = "Game";

        public static Scene GetActiveScene() => new Scene(ActiveName);

        /// <summary>Switches at the end of the current frame (at once between frames).</summary>
        public static void LoadScene(string sceneName) => FrameDriver.LoadScene(sceneName);
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }

        public string oldName { get; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { }
}

namespace UnityEngine.Profiling
{
    public static partial class Profiler { }
}

namespace UnityEngine.Assertions
{
    public static partial class Assert { }
}
