// Stand-in for the Unity engine (plain .NET): colliders as boxes and capsules on GameObjects,
// ray casts and overlap tests by layer mask, trigger enter/exit messages, and the fixed layer table.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity also defines Sides and Above; this stub has only None and Below.
    /// </summary>
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Below = 4
    }

    public abstract partial class Collider : Component
    {
        internal bool _enabled = true;
        internal bool _isTrigger;

        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger { get => _isTrigger; set => _isTrigger = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);

        internal bool Active => !_destroyed && _enabled && _gameObject != null && _gameObject.InScene && _gameObject.activeInHierarchy;

        /// <summary>The point of the collider nearest to position (position itself when inside).</summary>
        public abstract Vector3 ClosestPoint(Vector3 position);

        /// <summary>Points and radius whose swept sphere is the shape (empty for a box).</summary>
        internal virtual Vector3[] Core(out float radius)
        {
            radius = 0f;
            return Array.Empty<Vector3>();
        }

        /// <summary>Entry distance of the ray into the shape (no hit when the ray starts inside).</summary>
        internal abstract bool Cast(Ray ray, out float distance, out Vector3 normal);

        /// <summary>Ray against a box given by its centre, rotation and half extents.</summary>
        internal static bool CastBox(Ray ray, Vector3 center, Quaternion rotation, Vector3 half, out float distance, out Vector3 normal)
        {
            Quaternion inverse = Quaternion.Inverse(rotation);
            Vector3 o = inverse * (ray.origin - center), d = inverse * ray.direction;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector3 n = Vector3.zero;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i]) { distance = 0f; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                float sign = -1f;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1f; }
                if (t1 > tMin)
                {
                    tMin = t1;
                    n = Vector3.zero;
                    if (i == 0) n.x = sign; else if (i == 1) n.y = sign; else n.z = sign;
                }
                tMax = Math.Min(tMax, t2);
            }
            distance = tMin;
            normal = rotation * n;
            return tMin <= tMax && tMin >= 0f;
        }

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal Vector3 Half => Vector3.Scale(Abs(transform.lossyScale), size) * 0.5f;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Quaternion rot = transform.rotation;
            Vector3 c = transform.TransformPoint(center), h = Half;
            Vector3 local = Quaternion.Inverse(rot) * (position - c);
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return c + rot * local;
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal) =>
            CastBox(ray, transform.TransformPoint(center), transform.rotation, Half, out distance, out normal);

        /// <summary>World axis-aligned bounds of the box.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Quaternion rot = transform.rotation;
            Vector3 c = transform.TransformPoint(center), h = Half;
            Vector3 e = Abs(rot * new Vector3(h.x, 0, 0)) + Abs(rot * new Vector3(0, h.y, 0)) + Abs(rot * new Vector3(0, 0, h.z));
            min = c - e;
            max = c + e;
        }
    }

    public partial class Rigidbody : Component { }

    /// <summary>An upright capsule that moves by Move and stands on the first solid collider below it.</summary>
    public partial class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        private float WorldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.z));
        private float WorldHalfHeight => Math.Max(height * Math.Abs(transform.lossyScale.y) * 0.5f, WorldRadius);

        /// <summary>Moves the transform; when the motion would sink it into a solid collider below, it stands on it.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // Unlike Unity, the motion is applied in full: no wall, ceiling or slope stops or
            // slides the controller, and only Below is ever reported.
            transform.position += motion;
            CollisionFlags flags = CollisionFlags.None;
            if (motion.y <= 0f)
            {
                Vector3 c = transform.TransformPoint(center);
                float half = WorldHalfHeight;
                var ray = new Ray(c + Vector3.up * (-motion.y), Vector3.down);
                RaycastHit? ground = Physics.Hits(ray, half - motion.y + 0.01f, Physics.AllLayers)
                    .Where(h => h.collider != this && !h.collider._isTrigger && h.collider.gameObject != gameObject)
                    .Select(h => (RaycastHit?)h).FirstOrDefault();
                if (ground.HasValue && ground.Value.point.y > c.y - half - 0.01f)
                {
                    transform.position += Vector3.up * (ground.Value.point.y - (c.y - half));
                    flags |= CollisionFlags.Below;
                }
            }
            isGrounded = (flags & CollisionFlags.Below) != 0;
            collisionFlags = flags;
            return flags;
        }

        internal override Vector3[] Core(out float r)
        {
            r = WorldRadius;
            Vector3 c = transform.TransformPoint(center);
            float reach = WorldHalfHeight - r;
            return Enumerable.Range(0, 5).Select(i => c + Vector3.up * (reach * (i / 2f - 1f))).ToArray();
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = transform.TransformPoint(center);
            float reach = WorldHalfHeight - WorldRadius;
            var axis = new Vector3(c.x, Mathf.Clamp(position.y, c.y - reach, c.y + reach), c.z);
            Vector3 d = position - axis;
            return d.magnitude <= WorldRadius ? position : axis + d.normalized * WorldRadius;
        }

        /// <summary>
        /// Rays hit the capsule's upright bounding box here, so they can strike beside its rounded
        /// ends, where Unity's capsule would be missed.
        /// </summary>
        internal override bool Cast(Ray ray, out float distance, out Vector3 normal) =>
            CastBox(ray, transform.TransformPoint(center), Quaternion.identity, new Vector3(WorldRadius, WorldHalfHeight, WorldRadius), out distance, out normal);
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> ActiveColliders(int layerMask) =>
            FrameDriver.SceneObjects()
                .Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go._components.OfType<Collider>())
                .Where(c => c.Active)
                .ToList();

        /// <summary>Hits along the ray within maxDistance, nearest first.</summary>
        internal static List<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in ActiveColliders(layerMask))
            {
                if (c.Cast(ray, out float distance, out Vector3 normal) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = c });
                }
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Hits(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        /// <summary>
        /// Sorted nearest first, whereas Unity leaves the order of RaycastAll results undefined.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Hits(ray, maxDistance, layerMask).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            ActiveColliders(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        internal static bool Overlaps(Collider a, Collider b)
        {
            // Rotated boxes are compared by their world bounds, so they can count as overlapping
            // where Unity's exact test would not.
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                ba.Bounds(out Vector3 aMin, out Vector3 aMax);
                bb.Bounds(out Vector3 bMin, out Vector3 bMax);
                return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
            }
            if (a is BoxCollider)
            {
                (a, b) = (b, a);
            }
            Vector3[] core = a.Core(out float r);
            return core.Any(p => (b.ClosestPoint(p) - p).sqrMagnitude <= r * r);
        }

        /// <summary>
        /// After FixedUpdate: OnTriggerEnter/OnTriggerExit(Collider) to both objects when a CharacterController or a
        /// collider with a Rigidbody starts/stops overlapping an active trigger collider.
        /// </summary>
        internal static void CheckTriggers()
        {
            // Only Enter and Exit are sent; Unity also sends OnTriggerStay each step while a pair
            // keeps touching.
            List<Collider> colliders = ActiveColliders(AllLayers).ToList();
            var movers = colliders.Where(c => c is CharacterController || c.attachedRigidbody != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c._isTrigger))
            {
                foreach (Collider mover in movers)
                {
                    if (mover != trigger && mover.gameObject != trigger.gameObject && Overlaps(trigger, mover))
                    {
                        now.Add((trigger, mover));
                    }
                }
            }
            HashSet<(Collider, Collider)> before = _touching;
            _touching = now;
            foreach ((Collider trigger, Collider mover) in now.Where(p => !before.Contains(p)).ToList())
            {
                SendTrigger(trigger, mover, "OnTriggerEnter");
            }
            foreach ((Collider trigger, Collider mover) in before.Where(p => !now.Contains(p)).ToList())
            {
                if (trigger.Active && mover.Active) SendTrigger(trigger, mover, "OnTriggerExit");
            }
        }

        private static void SendTrigger(Collider trigger, Collider mover, string message)
        {
            foreach (MonoBehaviour mb in trigger.gameObject._components.OfType<MonoBehaviour>().ToList())
            {
                if (mb._awoken && !mb._destroyed) FrameDriver.Send(mb, message, mover);
            }
            foreach (MonoBehaviour mb in mover.gameObject._components.OfType<MonoBehaviour>().ToList())
            {
                if (mb._awoken && !mb._destroyed) FrameDriver.Send(mb, message, trigger);
            }
        }

        internal static void ClearTriggers() => _touching = new HashSet<(Collider, Collider)>();
    }

    /// <summary>Layer bits over one fixed table of layer names (the engine's built-ins and the game's from 8 up).</summary>
    [JsonConverter(typeof(LayerMaskConverter))]
    public partial struct LayerMask
    {
        private static readonly string[] _names = new string[32];

        static LayerMask()
        {
            _names[0] = "Default";
            _names[1] = "TransparentFX";
            _names[2] = "Ignore Raycast";
            _names[4] = "Water";
            _names[5] = "UI";
            _names[8] = "Island";
            _names[9] = "ResOnIsland";
            _names[10] = "ResOnIslandExisting";
            _names[11] = "Enemy";
        }

        private int _mask;

        public static implicit operator int(LayerMask mask) => mask._mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { _mask = intVal };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }

        public static int NameToLayer(string layerName) => Array.IndexOf(_names, layerName);

        /// <summary>A mask reads from a number (or the engine's {"m_Bits": n}) and writes as a number.</summary>
        private sealed class LayerMaskConverter : JsonConverter<LayerMask>
        {
            public override LayerMask ReadJson(JsonReader reader, Type objectType, LayerMask existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                return token.Type == JTokenType.Object ? (int)(token["m_Bits"] ?? 0) : token.Type == JTokenType.Integer ? (int)token : 0;
            }

            public override void WriteJson(JsonWriter writer, LayerMask value, JsonSerializer serializer) => writer.WriteValue(value._mask);
        }
    }
}
