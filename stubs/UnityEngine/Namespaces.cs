// Stand-in for the Unity engine (plain .NET): SceneManagement, Serialization, Rendering, Profiling, Assertions.
using System;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
        public bool IsValid() => name != null;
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
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}

namespace UnityEngine.Profiling
{
    public static partial class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}

namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) throw new AssertionException("Assertion failed. Value was False", message);
        }
    }

    public partial class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }
}
