// Stand-in for the Unity engine (plain .NET): the base Object (identity, "fake null" after Destroy,
// Destroy/Instantiate/Find), HideFlags and the serialization/editor attributes.
using System;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideInHierarchy = 1,
    }

    public partial class Object
    {
        private static int _nextId;

        internal string _name = "";
        internal bool _destroyed;
        private int _instanceId = --_nextId;

        public HideFlags hideFlags { get; set; }

        /// <summary>A component shares the name of its GameObject.</summary>
        public string name
        {
            get => this is Component c && c._gameObject != null ? c._gameObject._name : _name;
            set
            {
                if (this is Component c && c._gameObject != null) c._gameObject._name = value;
                else _name = value;
            }
        }

        public int GetInstanceID() => _instanceId;

        private static bool IsNull(Object o) => (object)o == null || o._destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;
        public override int GetHashCode() => _instanceId;
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>Destroys at the end of the frame (after t seconds of game time when given).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) FrameDriver.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?._gameObject;
            // A child object marks its root here; Unity ignores a non-root object and logs a
            // warning instead.
            if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FrameDriver.FindObjects(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FrameDriver.FindObjects(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FrameDriver.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object =>
            (T)FrameDriver.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)FrameDriver.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)FrameDriver.Clone(original, parent, false, position, rotation);

        /// <summary>A shallow copy with a fresh identity (used for non-scene objects such as ScriptableObjects).</summary>
        internal Object CloneShallow()
        {
            var copy = (Object)MemberwiseClone();
            copy._instanceId = --_nextId;
            copy._destroyed = false;
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    /// <summary>AddComponent adds the required components first when the object lacks them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public partial interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
