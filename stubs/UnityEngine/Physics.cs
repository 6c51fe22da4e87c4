// Stand-in for the Unity engine's physics queries: rays, lines and points tested against the active, enabled
// box colliders (2D and 3D, axis-aligned from position, scale, size and center), with layers and layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }

        /// <summary>
        /// Rotation is ignored, so the box stays axis-aligned; Unity's box collider turns with its
        /// transform.
        /// </summary>
        internal Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            return new Bounds(transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z),
                new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
        }
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 center { get; set; }

        internal Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            // As with the 3D box, rotation is ignored here, unlike Unity.
            return new Bounds(transform.position + new Vector3(center.x * s.x, center.y * s.y, 0f),
                new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
        }
    }

    public class Collision { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>The project's layer table: Unity's built-in layers and the ones the game names.</summary>
        static readonly string[] Layers =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Tile", "TileContainer", "Blocker", "GuideMask"
        };
        public static int NameToLayer(string layerName) { return Array.IndexOf(Layers, layerName); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            // Only box colliders are tested; Unity's Raycast meets every collider shape.
            foreach (BoxCollider c in Player.Live<BoxCollider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.WorldBounds();
                // A ray that starts inside a box hits it at distance 0 here, while Unity's
                // Physics.Raycast does not report a collider that holds the ray's origin.
                if (Geometry.Slab(ray.origin, ray.direction, b.min, b.max, 3, out float d) && d <= distance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }
        /// <summary>Every box the ray meets, nearest first; a ray that starts inside a box hits it at distance 0, and a
        /// ray with no direction hits only the boxes that hold its origin.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (BoxCollider2D c in Colliders(layerMask))
            {
                Bounds b = c.WorldBounds();
                if (Geometry.Slab(origin, dir, b.min, b.max, 2, out float d) && d <= distance)
                    hits.Add(new RaycastHit2D { collider = c, distance = d, point = origin + dir * d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            return RaycastAll(start, d, d.magnitude, layerMask);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            return RaycastAll(point, Vector2.zero, 0f, layerMask).Select(h => h.collider).ToArray();
        }

        static IEnumerable<BoxCollider2D> Colliders(int layerMask)
        {
            return Player.Live<BoxCollider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy
                && (layerMask & (1 << c.gameObject.layer)) != 0);
        }
    }

    static class Geometry
    {
        /// <summary>Slab test of a ray against an axis-aligned box over the first n axes; the entry distance, or 0 when
        /// the ray starts inside.</summary>
        internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, int n, out float dist)
        {
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < n; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo - 1e-5f || oi > hi + 1e-5f) { dist = 0; return false; }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { dist = 0; return false; }
            }
            dist = tmin;
            return true;
        }
    }
}
