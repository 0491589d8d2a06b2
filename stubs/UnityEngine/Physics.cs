// Stand-in of the Unity engine (not Unity itself): plain physics. Colliders are their world
// bounding boxes; Raycast finds the nearest enabled collider of an active object (a collider that
// holds the ray's origin is not hit), and OnTriggerEnter reaches both objects when two enabled
// colliders start to overlap and one of them is a trigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        internal virtual Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        public Bounds bounds
        {
            get
            {
                Bounds local = localBounds, world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(new Vector3(
                        (i & 1) == 0 ? local.min.x : local.max.x,
                        (i & 2) == 0 ? local.min.y : local.max.y,
                        (i & 4) == 0 ? local.min.z : local.max.z)));
                return world;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Bounds localBounds { get { return new Bounds(center, size); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override Bounds localBounds { get { return sharedMesh == null ? base.localBounds : sharedMesh.bounds; } }
    }

    /// <summary>A 2D collider: it takes no part in the 3D physics.</summary>
    public class BoxCollider2D : Behaviour { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        const float Skin = 1e-3f;
        static HashSet<(int, int)> _overlaps = new HashSet<(int, int)>();

        static List<Collider> Colliders()
        {
            return Scene.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
        }

        static bool Inside(Bounds b, Vector3 p)
        {
            return p.x > b.min.x + Skin && p.x < b.max.x - Skin && p.y > b.min.y + Skin && p.y < b.max.y - Skin
                   && p.z > b.min.z + Skin && p.z < b.max.z - Skin;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x - Skin && b.min.x < a.max.x - Skin && a.min.y < b.max.y - Skin && b.min.y < a.max.y - Skin
                   && a.min.z < b.max.z - Skin && b.min.z < a.max.z - Skin;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            var ray = new Ray(origin, direction);
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (var c in Colliders())
            {
                var b = c.bounds;
                if (Inside(b, origin) || !b.IntersectRay(ray, out float d) || d > maxDistance || d >= nearest) continue;
                nearest = d;
                hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * d };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }

        internal static void CheckTriggers()
        {
            var colliders = Colliders();
            var bounds = colliders.Select(c => c.bounds).ToList();
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when one of the two colliders has a
                    // Rigidbody; this stub needs none. It also sends no OnTriggerStay or
                    // OnTriggerExit while an overlap lasts or when it ends, although the set of
                    // current overlaps is kept.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !Overlap(bounds[i], bounds[j])) continue;
                    var key = (a.GetInstanceID(), b.GetInstanceID());
                    now.Add(key);
                    if (!_overlaps.Contains(key)) entered.Add((a, b));
                }
            _overlaps = now;
            foreach (var (a, b) in entered)
            {
                Scene.SendToObject(a.gameObject, "OnTriggerEnter", b);
                Scene.SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
        }
    }
}
