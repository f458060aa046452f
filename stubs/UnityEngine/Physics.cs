// Stand-in for Unity's 3D physics queries: colliders as simple shapes (boxes and capsules as world-aligned boxes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public struct Ray
    {
        Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get => _direction; set => _direction = value.normalized; }
        public Vector3 GetPoint(float distance) => origin + _direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        [SerializeField] bool _enabled = true;
        [SerializeField] bool _isTrigger;

        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger { get => _isTrigger; set => _isTrigger = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public virtual Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

        /// <summary>
        /// A ray that starts inside the box leaves tMin at 0, so it hits at distance 0. Unity's
        /// raycasts do not detect a collider that contains the ray's origin.
        /// </summary>
        internal virtual bool Intersect(Ray ray, out float distance)
        {
            Bounds b = bounds;
            float tMin = 0f, tMax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            distance = tMin;
            return tMin <= tMax;
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] Vector3 _center;
        [SerializeField] Vector3 _size = Vector3.one;

        public Vector3 center { get => _center; set => _center = value; }
        public Vector3 size { get => _size; set => _size = value; }

        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(_center), Vector3.zero);
                Vector3 h = _size * 0.5f;
                for (int i = 0; i < 8; i++)
                {
                    b.Encapsulate(transform.TransformPoint(_center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                }
                return b;
            }
        }
    }

    public sealed class SphereCollider : Collider
    {
        [SerializeField] Vector3 _center;
        [SerializeField] float _radius = 0.5f;

        public Vector3 center { get => _center; set => _center = value; }
        public float radius { get => _radius; set => _radius = value; }

        Vector3 WorldCenter => transform.TransformPoint(_center);
        float WorldRadius { get { Vector3 s = transform.lossyScale; return _radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f);

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 d = position - WorldCenter;
            return d.magnitude <= WorldRadius ? position : WorldCenter + d.normalized * WorldRadius;
        }

        /// <summary>
        /// As with boxes, an origin inside the sphere gives a hit at distance 0, where Unity
        /// reports no hit for that collider.
        /// </summary>
        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - WorldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - c;
            distance = disc < 0f ? 0f : Math.Max(0f, -b - Mathf.Sqrt(disc));
            return disc >= 0f && -b + Mathf.Sqrt(disc) >= 0f;
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 _center;
        [SerializeField] float _radius = 0.5f;
        [SerializeField] float _height = 2f;
        [SerializeField] int _direction = 1;

        public Vector3 center { get => _center; set => _center = value; }
        public float radius { get => _radius; set => _radius = value; }
        public float height { get => _height; set => _height = value; }
        public int direction { get => _direction; set => _direction = value; }

        /// <summary>
        /// Only the centre goes through TransformPoint, and the size is scaled per axis by
        /// lossyScale without rotation. A rotated capsule therefore keeps an unrotated box, unlike
        /// Unity's world-space bounds.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 size = Vector3.one * _radius * 2f;
                size[_direction] = Math.Max(_height, _radius * 2f);
                return new Bounds(transform.TransformPoint(_center), Vector3.Scale(size, transform.lossyScale));
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        /// <summary>
        /// UseGlobal is treated like Collide, so triggers are included unless Ignore is passed.
        /// Unity decides UseGlobal from Physics.queriesHitTriggers, which is true by default.
        /// </summary>
        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
                && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask, q);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask, q))
            {
                if (c.Intersect(ray, out float d) && d <= maxDistance)
                {
                    // The normal is always the reversed ray direction, where Unity gives the
                    // surface normal at the hit point.
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Colliders(layerMask, q).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = AllLayers,
            QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            Bounds box = BoxBounds(center, halfExtents, orientation);
            return Colliders(layerMask, q).Where(c => c.bounds.Intersects(box)).ToArray();
        }

        /// <summary>
        /// Only nine evenly spaced spheres along the segment are tested, where Unity tests the
        /// exact capsule. A collider lying between sample points of a long, thin capsule can be
        /// missed.
        /// </summary>
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Colliders(layerMask, q).Where(c => Samples(point0, point1).Any(p => (c.ClosestPoint(p) - p).sqrMagnitude <= radius * radius)).ToArray();

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Sweep(origin, direction, maxDistance, p => OverlapSphere(p, radius, layerMask, q));

        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation = default,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Sweep(center, direction, maxDistance, p => OverlapBox(p, halfExtents, orientation, layerMask, q));

        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Sweep(Vector3.zero, direction, maxDistance, p => OverlapCapsule(point1 + p, point2 + p, radius, layerMask, q));

        static Bounds BoxBounds(Vector3 center, Vector3 h, Quaternion q)
        {
            if (q.x == 0f && q.y == 0f && q.z == 0f && q.w == 0f) q = Quaternion.identity;
            var b = new Bounds(center, Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                b.Encapsulate(center + q * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
            }
            return b;
        }

        static IEnumerable<Vector3> Samples(Vector3 a, Vector3 b)
        {
            for (int i = 0; i <= 8; i++) yield return Vector3.Lerp(a, b, i / 8f);
        }

        // Overlap tests at steps along the sweep; a collider is reported once, at its first step.
        static RaycastHit[] Sweep(Vector3 origin, Vector3 direction, float maxDistance, Func<Vector3, Collider[]> overlap)
        {
            var hits = new List<RaycastHit>();
            // An infinite maxDistance is swept only to 1000, and there are just 17 overlap tests.
            // The reported distance is therefore a step position, not the exact contact. With
            // maxDistance 16 the steps fall at 0, 1, …, 16, so a contact at 3.4 is reported at 4,
            // and a collider thinner than a step can be skipped.
            float length = float.IsInfinity(maxDistance) ? 1000f : Math.Max(0f, maxDistance);
            int steps = length <= 0f ? 0 : 16;
            Vector3 dir = direction.normalized;
            for (int i = 0; i <= steps; i++)
            {
                float d = steps == 0 ? 0f : length * i / steps;
                foreach (Collider c in overlap(origin + dir * d))
                {
                    if (!hits.Any(h => h.collider == c)) hits.Add(new RaycastHit { collider = c, distance = d, point = c.ClosestPoint(origin + dir * d), normal = -dir });
                }
            }
            return hits.ToArray();
        }
    }
}
