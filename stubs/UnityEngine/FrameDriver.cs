// Stand-in for the Unity engine (plain .NET): the frame driver. FrameDriver is the stand-in's own
// control surface (not a Unity API): the host and the tests call it to run frames and move time.
// It also keeps the scene (live GameObjects), coroutines, invokes and pending destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class FrameDriver
    {
        internal sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Rate;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        private static readonly List<KeyValuePair<Object, double>> _pendingDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool _inFrame;
        private static string _pendingScene;
        private static string _prefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        /// <summary>Unscaled length of one frame, in seconds (default 1/30).</summary>
        public static float DeltaTime { get; set; } = 1f / 30f;

        /// <summary>Folder of the data files that Resources.Load reads (`path`.json).</summary>
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The one file PlayerPrefs keeps its keys in; changing it drops the loaded keys.</summary>
        public static string PrefsPath
        {
            get => _prefsPath;
            set { _prefsPath = value; PlayerPrefs.Unload(); }
        }

        /// <summary>Makes Resources.Load(path) return obj; a GameObject leaves the scene and becomes a prefab.</summary>
        public static void RegisterResource(string path, Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParentRaw(null);
                go._isAsset = true;
                foreach (GameObject g in go.Subtree().ToList())
                {
                    foreach (MonoBehaviour mb in g._components.OfType<MonoBehaviour>())
                    {
                        if (mb._onEnabled) { mb._onEnabled = false; Send(mb, "OnDisable"); }
                        mb.StopAllCoroutines();
                    }
                    Objects.Remove(g);
                }
            }
            Resources[path] = obj;
        }

        /// <summary>One frame: time, pending Starts, FixedUpdate, triggers, Update, invokes and coroutines, LateUpdate, Destroys.</summary>
        public static void Step()
        {
            Time.Advance(DeltaTime);
            _inFrame = true;
            try
            {
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb._onEnabled && !mb._started && !mb._destroyed)
                    {
                        mb._started = true;
                        Send(mb, "Start");
                    }
                }
                // FixedUpdate is sent exactly once per frame here, whatever DeltaTime is; Unity
                // runs it on its own fixed timestep, zero or several times a frame.
                SendToRunning("FixedUpdate");
                Physics.CheckTriggers();
                SendToRunning("Update");
                RunInvokes();
                RunCoroutines();
                SendToRunning("LateUpdate");
            }
            finally
            {
                _inFrame = false;
            }
            RunDestroys();
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                SwitchScene(scene);
            }
        }

        /// <summary>Steps until that much time has passed (counted in unscaled frames of DeltaTime).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / DeltaTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every MonoBehaviour on an active object.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours().Where(mb => !mb._destroyed && mb._gameObject.activeInHierarchy))
            {
                Send(mb, "OnApplicationPause", paused);
            }
        }

        /// <summary>Sends OnApplicationQuit to every MonoBehaviour on an active object.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours().Where(mb => !mb._destroyed && mb._gameObject.activeInHierarchy))
            {
                Send(mb, "OnApplicationQuit");
            }
        }

        /// <summary>Destroys every object at once without messages, resets time, scene and resources.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToList())
            {
                go._destroyed = true;
                foreach (Component c in go._components) c._destroyed = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            _pendingDestroy.Clear();
            Resources.Clear();
            UnityEngine.Resources.ClearCache();
            Physics.ClearTriggers();
            PlayerPrefs.Unload();
            _pendingScene = null;
            SceneManagement.SceneManager.ActiveName = "Game";
            Time.Reset();
        }

        internal static IEnumerable<GameObject> SceneObjects() => Objects.Where(go => go.InScene).ToList();

        internal static List<MonoBehaviour> Behaviours() =>
            SceneObjects().SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb._onEnabled && mb._started && !mb._destroyed)
                {
                    Send(mb, message);
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            IEnumerable<GameObject> objects = SceneObjects().Where(go => includeInactive || go.activeInHierarchy);
            return type.IsAssignableFrom(typeof(GameObject)) && type != typeof(Object)
                ? objects
                : objects.SelectMany(go => go._components).Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToList();
        }

        #region Messages

        /// <summary>Calls the named method (any access, declared anywhere in the class chain) if the object has it.</summary>
        internal static void Send(object target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (_methods.TryGetValue((type, name, argCount), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            _methods[(type, name, argCount)] = found;
            return found;
        }

        #endregion

        #region Coroutines and invokes

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time._time + time, Rate = rate });
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in Invokes.ToList())
            {
                if (!Invokes.Contains(entry) || entry.Due > Time._time + 1e-5)
                {
                    continue;
                }
                if (entry.Owner._destroyed)
                {
                    Invokes.Remove(entry);
                    continue;
                }
                if (entry.Rate > 0f) entry.Due += entry.Rate;
                else Invokes.Remove(entry);
                Send(entry.Owner, entry.Method);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (co._done || co._yieldFrame == Time.frameCount)
                {
                    continue;
                }
                if (co._until.HasValue && co._until.Value > Time._time + 1e-5) continue;
                if (co._custom != null && co._custom.keepWaiting) continue;
                if (co._waitFor != null && !co._waitFor._done) continue;
                Advance(co);
            }
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        internal static void Advance(Coroutine co)
        {
            co._until = null;
            co._custom = null;
            co._waitFor = null;
            while (!co._done)
            {
                if (co._stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co._done) return;
                if (!moved)
                {
                    co._stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting) { co._yieldFrame = Time.frameCount; return; }
                    co._custom = custom;
                }
                else if (yielded is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                else if (yielded is Coroutine other)
                {
                    if (other._done) continue;
                    co._waitFor = other;
                }
                else if (yielded is WaitForSeconds wait)
                {
                    co._until = Time._time + wait._seconds;
                }
                co._yieldFrame = Time.frameCount;
                return;
            }
        }

        internal static void Finish(Coroutine co)
        {
            co._done = true;
            Coroutines.Remove(co);
        }

        #endregion

        #region Destroy, Instantiate, scenes

        internal static void ScheduleDestroy(Object obj, float t)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time._time + t));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> entry in _pendingDestroy.ToList())
            {
                if (entry.Value <= Time._time + 1e-5)
                {
                    _pendingDestroy.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy, then the object reads as null.</summary>
        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Subtree().ToList();
                List<MonoBehaviour> behaviours = tree.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in behaviours.Where(mb => mb._onEnabled))
                {
                    mb._onEnabled = false;
                    Send(mb, "OnDisable");
                }
                foreach (MonoBehaviour mb in behaviours.Where(mb => mb._awoken && !mb._destroyed))
                {
                    Send(mb, "OnDestroy");
                }
                go.transform.SetParentRaw(null);
                foreach (GameObject g in tree)
                {
                    Objects.Remove(g);
                    foreach (Component c in g._components) Forget(c);
                    g._destroyed = true;
                }
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour mb)
                {
                    if (mb._onEnabled) { mb._onEnabled = false; Send(mb, "OnDisable"); }
                    if (mb._awoken) Send(mb, "OnDestroy");
                }
                component._gameObject?._components.Remove(component);
                Forget(component);
            }
            else if (!(obj is Transform))
            {
                obj._destroyed = true;
            }
        }

        private static void Forget(Component c)
        {
            c._destroyed = true;
            if (c is MonoBehaviour mb)
            {
                foreach (Coroutine co in Coroutines.Where(co => co._owner == mb).ToList()) Finish(co);
                Invokes.RemoveAll(i => i.Owner == mb);
            }
        }

        internal static void LoadScene(string sceneName)
        {
            // Outside a frame the switch happens at once; Unity completes a LoadScene only in the
            // following frame.
            if (_inFrame) _pendingScene = sceneName;
            else SwitchScene(sceneName);
        }

        private static void SwitchScene(string sceneName)
        {
            // Only the old roots are destroyed and no objects of the new scene are loaded, unlike
            // Unity.
            SceneManagement.SceneManager.ActiveName = sceneName;
            foreach (GameObject go in SceneObjects().Where(g => g.transform._parent == null && !g._dontDestroyOnLoad).ToList())
            {
                DestroyNow(go);
            }
        }

        /// <summary>
        /// Clones a GameObject tree (or a component's tree, returning the matching component): components'
        /// fields are copied and references into the cloned tree, also inside arrays and lists, point into the clone.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?._gameObject;
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy._name = original._name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            clone._name = source._name + "(Clone)";
            Transform t = clone.transform;
            t._localRotation = source.transform.rotation;
            t._localPosition = source.transform.position;
            if (position.HasValue)
            {
                t.SetParentRaw(parent);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent != null && worldPositionStays)
            {
                t.SetParentRaw(parent);
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            else if (parent != null)
            {
                t._localPosition = source.transform._localPosition;
                t._localRotation = source.transform._localRotation;
                t.SetParentRaw(parent);
            }
            clone.UpdateActivation();
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source._name)
            {
                tag = source.tag,
                layer = source.layer,
                hideFlags = source.hideFlags,
                _activeSelf = source._activeSelf
            };
            if (source.transform is RectTransform sourceRect)
            {
                clone.EnsureRectTransform();
                CopyFields(sourceRect, clone.transform, map, typeof(RectTransform));
            }
            clone.transform.CopyLocal(source.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source._components.Where(c => !(c is Transform) && !c._destroyed))
            {
                Component copy = clone.AddComponentRaw(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                GameObject childClone = CloneTree(child._gameObject, map);
                childClone.transform.SetParentRaw(clone.transform);
            }
            return clone;
        }

        private static readonly HashSet<Type> _engineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object)
        };

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map, Type only = null)
        {
            if (from is Behaviour fb) ((Behaviour)to)._enabled = fb._enabled;
            for (Type t = only ?? from.GetType(); t != null && !_engineBases.Contains(t); t = only != null ? null : t.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones included;
                // Unity's Instantiate copies only serialized fields, so the others keep what the
                // new object's constructor set.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array when array.Rank == 1:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                // The clone gets a new empty event, so its listeners are lost; Unity copies an
                // event's persistent listeners to the clone.
                case Events.UnityEventBase unityEvent:
                    return Activator.CreateInstance(unityEvent.GetType(), true);
                // Unity serializes no dictionaries, so its clone keeps the one its constructor
                // made; here the entries are copied without remapping.
                case IDictionary dictionary when value.GetType().IsGenericType:
                    var newDictionary = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in dictionary) newDictionary[e.Key] = e.Value;
                    return newDictionary;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }

        #endregion
    }
}
