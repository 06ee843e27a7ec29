// Stand-in for the Unity engine (plain .NET): GameObject, Component, Behaviour and MonoBehaviour.
// The scene is the list of live GameObjects kept by FrameDriver; messages are sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;
        /// <summary>A prefab registered as a resource: outside the scene, never sent messages.</summary>
        internal bool _isAsset;
        internal readonly List<Component> _components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            _name = name;
            transform = components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform();
            Attach(transform);
            FrameDriver.Objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            !_destroyed && _activeSelf && (transform._parent == null ? !_isAsset : transform._parent._gameObject.activeInHierarchy);

        /// <summary>In the scene (not destroyed, not a registered prefab).</summary>
        internal bool InScene => !_destroyed && !transform.root._gameObject._isAsset;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            UpdateActivation();
        }

        /// <summary>Sends Awake/OnEnable/OnDisable to the subtree wherever its activity changed.</summary>
        internal void UpdateActivation()
        {
            foreach (GameObject go in Subtree().ToList())
            {
                foreach (Component c in go._components.ToArray())
                {
                    (c as MonoBehaviour)?.Sync();
                }
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform._children.ToArray())
            {
                foreach (GameObject go in child._gameObject.Subtree())
                {
                    yield return go;
                }
            }
        }

        private void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                Type type = require.m_Type0;
                if (GetComponent(type) != null) continue;
                if (typeof(RectTransform).IsAssignableFrom(type)) EnsureRectTransform();
                else AddComponent(type);
            }
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(componentType))
            {
                EnsureRectTransform();
            }
            Component component = AddComponentRaw(componentType);
            (component as MonoBehaviour)?.Sync();
            return component;
        }

        /// <summary>Creates and attaches a component without sending any message.</summary>
        internal Component AddComponentRaw(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            return component;
        }

        /// <summary>UI objects carry a RectTransform; the plain Transform is swapped for one in place.</summary>
        internal void EnsureRectTransform()
        {
            if (transform is RectTransform)
            {
                return;
            }
            Transform old = transform;
            var rect = new RectTransform();
            rect._gameObject = this;
            rect.CopyLocal(old);
            rect._parent = old._parent;
            rect._children.AddRange(old._children);
            foreach (Transform child in rect._children) child._parent = rect;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rect;
            _components[_components.IndexOf(old)] = rect;
            old._destroyed = true;
            transform = rect;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Subtree().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                if (!includeInactive && !t._gameObject.activeInHierarchy) continue;
                T found = t._gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>An active object by name, or by a path such as "Root/Child".</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            return FrameDriver.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && MatchesPath(go.transform, path));
        }

        private static bool MatchesPath(Transform t, string[] path)
        {
            for (int i = path.Length - 1; i >= 0; i--, t = t._parent)
            {
                if (t == null || t._gameObject._name != path[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Any tag, defined or not, just gives its matches here; Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            FrameDriver.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
    }

    public partial class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }

        public bool CompareTag(string tag) => _gameObject.tag == tag;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _gameObject.GetComponentInParent<T>(includeInactive);
    }

    public partial class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                (this as MonoBehaviour)?.Sync();
            }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        /// <summary>OnEnable was sent and OnDisable is still owed.</summary>
        internal bool _onEnabled;

        /// <summary>Brings the messages in line with the object's state (Awake once, OnEnable/OnDisable).</summary>
        internal void Sync()
        {
            if (_destroyed || _gameObject == null || !_gameObject.InScene)
            {
                return;
            }
            bool active = _gameObject.activeInHierarchy;
            if (active && !_awoken)
            {
                _awoken = true;
                FrameDriver.Send(this, "Awake");
                active = !_destroyed && _gameObject.activeInHierarchy;
            }
            bool on = active && _enabled && !_destroyed;
            if (on && !_onEnabled)
            {
                _onEnabled = true;
                FrameDriver.Send(this, "OnEnable");
            }
            else if (!on && _onEnabled)
            {
                _onEnabled = false;
                FrameDriver.Send(this, "OnDisable");
            }
            if (!_gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
            }
        }

        /// <summary>Runs the routine up to its first yield now; null (with an error) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_destroyed || _gameObject == null || !_gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            FrameDriver.Coroutines.Add(coroutine);
            FrameDriver.Advance(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in FrameDriver.Coroutines.Where(c => c._owner == this).ToList())
            {
                FrameDriver.Finish(c);
            }
        }

        public void Invoke(string methodName, float time) => FrameDriver.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => FrameDriver.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => FrameDriver.Invokes.RemoveAll(i => i.Owner == this);

        public void CancelInvoke(string methodName) => FrameDriver.Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);
    }
}
