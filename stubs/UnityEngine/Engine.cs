// Stand-in for the Unity engine (plain .NET): Time, Debug, Application, Screen, Camera, Animator,
// audio, Sprite, ScriptableObject, Resources and the coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Clock advanced by FrameDriver.Step.</summary>
    public static partial class Time
    {
        internal static double _time;
        private static double _unscaledTime;
        private static float _deltaTime;
        private static float _unscaledDeltaTime;

        public static float time => (float)_time;
        public static float deltaTime => _deltaTime;
        public static float unscaledDeltaTime => _unscaledDeltaTime;
        /// <summary>
        /// Only Advance moves this, unlike Unity, where it follows real time even when frames
        /// stall.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float unscaled)
        {
            _unscaledDeltaTime = unscaled;
            // There is no cap here, unlike Unity, which limits deltaTime to maximumDeltaTime.
            _deltaTime = unscaled * timeScale;
            _unscaledTime += unscaled;
            _time += _deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = 0;
            _deltaTime = _unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>Writes to the console.</summary>
    public static partial class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);
    }

    public static partial class Application
    {
        /// <summary>
        /// Fixed values, unlike Unity, which reads them from the player settings.
        /// </summary>
        public static string productName => "Game";
        public static string version => "1.0";

        /// <summary>The network is always reachable.</summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Opens nothing: writes the address to the log.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork = 2
    }

    public static partial class Screen
    {
        /// <summary>
        /// Fixed size, unlike Unity, which reports the actual screen.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>A pinhole camera looking along its forward axis.</summary>
    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in FrameDriver.FindObjects(typeof(Camera), false))
                {
                    var camera = (Camera)o;
                    if (camera._enabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        private float Focal => Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);

        /// <summary>Pixels from the bottom-left corner; z is the depth along the camera's forward axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(Screen.width * 0.5f + local.x * Focal / z, Screen.height * 0.5f + local.y * Focal / z, local.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var local = new Vector3(pos.x - Screen.width * 0.5f, pos.y - Screen.height * 0.5f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public partial struct AnimatorStateInfo { }

    /// <summary>Keeps its parameters (no animation is played).</summary>
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        private T Get<T>(int id) => _parameters.TryGetValue(id, out object v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => _parameters[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => _parameters[id] = value;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => _parameters[id] = Trigger.Set;

        /// <summary>
        /// Always the default state, unlike Unity, which reports the layer's current state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;

        private enum Trigger { Set }
    }

    public partial class AudioClip : Object { }

    /// <summary>Plays nothing audible.</summary>
    public partial class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>Blank placeholder art.</summary>
    public partial class Sprite : Object { }

    public partial class ScriptableObject : Object
    {
        /// <summary>Creates the asset object and sends it Awake and OnEnable, as the engine does.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            FrameDriver.Send(instance, "Awake");
            FrameDriver.Send(instance, "OnEnable");
            return instance;
        }
    }

    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// A registered object; a ScriptableObject read from `ResourcesPath/path.json` (null when missing);
        /// a blank Sprite named after the path. Loading twice returns the same object.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (FrameDriver.Resources.TryGetValue(path, out Object registered) && registered != null)
            {
                if (systemTypeInstance.IsInstanceOfType(registered)) return registered;
                if (registered is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }
            string key = systemTypeInstance.FullName + ":" + path;
            if (_loaded.TryGetValue(key, out Object loaded) && loaded != null)
            {
                return loaded;
            }
            Object result = null;
            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
            {
                string file = Path.Combine(FrameDriver.ResourcesPath, path + ".json");
                if (File.Exists(file))
                {
                    ScriptableObject asset = ScriptableObject.CreateInstance(systemTypeInstance);
                    asset.name = Path.GetFileName(path);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                    result = asset;
                }
            }
            else if (systemTypeInstance == typeof(Sprite))
            {
                // Any path gives a sprite, even with no such asset, where Unity would return null.
                result = new Sprite { name = Path.GetFileName(path) };
            }
            if (result != null) _loaded[key] = result;
            return result;
        }

        internal static void ClearCache() => _loaded.Clear();
    }

    public partial class YieldInstruction { }

    public partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    /// <summary>A running coroutine; it ends with its routine, on Stop, or when its object is deactivated/destroyed.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal int _yieldFrame = -1;
        internal double? _until;
        internal CustomYieldInstruction _custom;
        internal Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }
    }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Waits in unscaled time; the wait starts when first asked.</summary>
    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double _waitUntil = -1;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (_waitUntil < 0) _waitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < _waitUntil - 1e-5;
                if (!wait) _waitUntil = -1;
                return wait;
            }
        }
    }
}
