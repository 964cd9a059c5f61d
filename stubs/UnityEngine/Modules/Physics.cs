// Stand-in for the Unity engine (UnityEngine): Physics raycasts, colliders by their world bounds, LayerMask and trigger entry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Raycasts against the world bounds of enabled colliders on active objects.</summary>
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider c in Live())
            {
                // A ray starting inside a collider does not hit it, as in the engine.
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.IntersectRay(ray, out float d) && d >= 0f && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Enabled colliders on active objects.</summary>
        internal static IEnumerable<Collider> Live()
        {
            return EngineHost.GameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
        }

        /// <summary>Frame start: both objects get OnTriggerEnter when two colliders, one a trigger, begin to overlap.</summary>
        internal static void DetectTriggers()
        {
            List<Collider> all = Live().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                    {
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            foreach (var (a, b) in now.Where(p => !overlaps.Contains(p)).ToList())
            {
                a.gameObject.SendMessage("OnTriggerEnter", b, false);
                b.gameObject.SendMessage("OnTriggerEnter", a, false);
            }
            overlaps = now;
        }

        internal static void Clear() { overlaps.Clear(); }
    }

    /// <summary>What a raycast hit.</summary>
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
    }

    /// <summary>A set of layers; built-in names plus the user layers the host named.</summary>
    [Serializable]
    public struct LayerMask
    {
        internal static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        internal static readonly Dictionary<int, string> userLayers = new Dictionary<int, string>();

        internal int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>The layer's index, or -1 for an unknown name.</summary>
        static int NameToLayer(string layerName)
        {
            int i = Array.IndexOf(names, layerName);
            return i >= 0 ? i : userLayers.Where(p => p.Value == layerName).Select(p => p.Key).DefaultIfEmpty(-1).First();
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
        }
    }

    /// <summary>A collider, known to raycasts and triggers by its axis-aligned world bounds.</summary>
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The shape's box in the object's own space.</summary>
        internal abstract Bounds LocalBounds { get; }

        /// <summary>The world-space box around the transformed shape.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds, world = new Bounds(Point(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 e = local.extents;
                    world.Encapsulate(Point(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                }
                return world;
            }
        }

        Vector3 Point(Vector3 p)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
            }
            return p;
        }
    }

    /// <summary>A box collider.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(Vector3.zero, size);
    }

    /// <summary>A sphere collider (its bounding box).</summary>
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one * (2f * radius));
    }

    /// <summary>A mesh collider, bounded by its MeshFilter's mesh.</summary>
    public class MeshCollider : Collider
    {
        internal override Bounds LocalBounds => GetComponent<MeshFilter>()?.mesh?.bounds ?? default;
    }
}
