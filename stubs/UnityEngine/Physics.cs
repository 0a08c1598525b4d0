// Stand-in for the Unity engine (UnityEngine is not rebuilt): plain box physics, with no bodies
// and no motion; overlaps of axis-aligned boxes give the trigger and collision messages, and rays
// test the same boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            // The rotated box is replaced by the world axis-aligned box that encloses it. A turned
            // collider therefore overlaps, and is hit by rays, over a larger space than in Unity,
            // which tests the oriented box.
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 a = r * new Vector3(s.x, 0, 0), b = r * new Vector3(0, s.y, 0), d = r * new Vector3(0, 0, s.z);
            var e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(d.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(d.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(d.z));
            return (c - e, c + e);
        }
    }

    public class Collider2D : Component { }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        /// <summary>The layer names of the scene, set by whoever builds it.</summary>
        public static readonly string[] layerNames = new string[32];
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);
    }

    public static class Physics
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static Dictionary<long, (BoxCollider a, BoxCollider b)> touching = new Dictionary<long, (BoxCollider, BoxCollider)>();
        const float Eps = 1e-4f;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) =>
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;

        static Transform Root(Transform t) => t.parent is null ? t : Root(t.parent);

        /// <summary>Finds the overlapping pairs and sends enter, stay and exit messages to the scripts
        /// on each collider's own object.</summary>
        internal static void Step()
        {
            // Any two boxes can get messages here, since there is no rigidbody check. In Unity, a
            // pair with no rigidbody on either side gets no trigger or collision message.
            var live = Engine.Active(typeof(BoxCollider)).Cast<BoxCollider>().Where(c => c.enabled)
                .Select(c => (c, box: c.Bounds(), root: Root(c.transform))).OrderBy(l => l.box.min.x).ToList();
            var now = new Dictionary<long, (BoxCollider a, BoxCollider b)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count && live[i].box.max.x - live[j].box.min.x > Eps; j++)
                {
                    var (a, ab, ar) = live[i];
                    var (b, bb, br) = live[j];
                    if (ar == (object)br || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (ab.max.x - bb.min.x > Eps && bb.max.x - ab.min.x > Eps && ab.max.y - bb.min.y > Eps &&
                        bb.max.y - ab.min.y > Eps && ab.max.z - bb.min.z > Eps && bb.max.z - ab.min.z > Eps)
                        now[a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id] = (a, b);
                }
            var before = touching;
            touching = now;
            foreach (var p in now)
            {
                bool trigger = p.Value.a.isTrigger || p.Value.b.isTrigger;
                // A collision pair that goes on touching gets no message, while Unity also sends
                // OnCollisionStay.
                if (before.ContainsKey(p.Key)) { if (trigger) Both(p.Value, "OnTriggerStay"); }
                else Both(p.Value, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
            }
            foreach (var p in before)
                if (!now.ContainsKey(p.Key) && p.Value.a.Live && p.Value.b.Live)
                    Both(p.Value, p.Value.a.isTrigger || p.Value.b.isTrigger ? "OnTriggerExit" : "OnCollisionExit");
        }

        static void Both((BoxCollider a, BoxCollider b) p, string message)
        {
            Tell(p.a, p.b, message);
            Tell(p.b, p.a, message);
        }

        static void Tell(Collider to, Collider other, string message)
        {
            object arg = message.StartsWith("OnCollision") ? new Collision { collider = other } : (object)other;
            foreach (MonoBehaviour mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && !mb.destroyed) Engine.Send(mb, message, arg);
        }

        /// <summary>
        /// Every layer is tested here, while Unity's default mask for this overload leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Cast(ray.origin, ray.direction, float.PositiveInfinity, ~0, out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Cast(origin, direction, maxDistance, layerMask, out _);

        /// <summary>The nearest box the ray enters within the distance; as in the engine, a box the
        /// ray starts inside is not hit.</summary>
        static bool Cast(Vector3 o, Vector3 d, float max, int mask, out RaycastHit hit)
        {
            hit = default;
            d = d.normalized;
            float best = float.PositiveInfinity;
            foreach (BoxCollider c in Engine.Active(typeof(BoxCollider)).Cast<BoxCollider>())
            {
                if (!c.enabled || (mask & 1 << c.gameObject.layer) == 0) continue;
                var (lo, hi) = c.Bounds();
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float oo = o[k], dd = d[k], l = lo[k], h = hi[k];
                    if (Math.Abs(dd) < 1e-9f) { miss = oo <= l || oo >= h; continue; }
                    float t1 = (l - oo) / dd, t2 = (h - oo) / dd;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near < 0 || near > far || near > max || near >= best) continue;
                best = near;
                hit = new RaycastHit { collider = c, point = o + d * near, distance = near };
            }
            return hit.collider != null;
        }
    }
}
