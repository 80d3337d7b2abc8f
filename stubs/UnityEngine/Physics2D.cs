// Stand-in for the engine's 2D physics (Collider2D, BoxCollider2D, CircleCollider2D, Rigidbody2D,
// Collision2D, Physics2D, Physics): a plain replacement so the game's code runs; no rendering/audio.
// Shapes are world-space and axis-aligned (offset and lossy scale applied, rotation ignored); there
// is no collision response.
// FRAME LOOP HOOK: the frame loop calls `UnityEngine.Physics2D.Simulate()` once per frame, after
// Update. It sends OnTriggerEnter2D(Collider2D) / OnCollisionEnter2D(Collision2D) for pairs of
// enabled colliders on active objects that began to overlap since the previous call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        protected Vector2 WorldCenter(out Vector3 scale)
        {
            scale = transform.lossyScale;
            return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
        }
        public virtual Bounds bounds
        {
            get { Vector2 c = WorldCenter(out _); return new Bounds(new Vector3(c.x, c.y, transform.position.z), Vector3.zero); }
        }
        public virtual bool OverlapPoint(Vector2 point) => false;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector2 c = WorldCenter(out Vector3 s);
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
        public override bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            Vector3 lo = b.min, hi = b.max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        float WorldRadius(Vector3 s) => radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        public override Bounds bounds
        {
            get
            {
                Vector2 c = WorldCenter(out Vector3 s);
                float d = WorldRadius(s) * 2f;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(d, d, 0f));
            }
        }
        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 c = WorldCenter(out Vector3 s);
            float r = WorldRadius(s);
            return (point - c).sqrMagnitude <= r * r;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public bool isKinematic;
        // Bodies are not moved by the physics here: a force has nothing to act on.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Live()
        {
            var list = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
            return list;
        }

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            var hits = new List<RaycastHit2D>();
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = 0f;
                if (Math.Abs(ray.direction.z) > 1e-6f) t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                else if (Math.Abs(c.transform.position.z - ray.origin.z) > 1e-6f) continue;
                if (t < 0f || t > distance) continue;
                Vector3 p = ray.GetPoint(t);
                if (!c.OverlapPoint(p)) continue;
                // Only distance and fraction are set on each hit; Unity's hits also carry the
                // collider, point and normal.
                hits.Add(new RaycastHit2D { distance = t, fraction = float.IsInfinity(distance) ? 0f : t / distance });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static void Simulate()
        {
            var live = Live();
            int n = live.Count;
            var box = new Bounds[n];
            var body = new Rigidbody2D[n];
            for (int i = 0; i < n; i++) { box[i] = live[i].bounds; body[i] = live[i].attachedRigidbody; }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || (body[i] != null && body[i] == body[j])) continue;
                    if (!a.isTrigger && !b.isTrigger && body[i] == null && body[j] == null) continue;
                    Vector3 alo = box[i].min, ahi = box[i].max, blo = box[j].min, bhi = box[j].max;
                    if (alo.x > bhi.x || blo.x > ahi.x || alo.y > bhi.y || blo.y > ahi.y) continue;
                    now.Add((a, b));
                    if (!s_Touching.Contains((a, b)) && !s_Touching.Contains((b, a))) began.Add((a, b));
                }
            s_Touching = now;
            foreach (var (a, b) in began)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (a == null || b == null) continue;
                a.gameObject.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)b : new Collision2D { collider = b }, SendMessageOptions.DontRequireReceiver);
                if (a == null || b == null) continue;
                b.gameObject.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)a : new Collision2D { collider = a }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// This stub always returns an empty array, whereas Unity returns every 3D collider the ray
        /// hits.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -5) => new RaycastHit[0];
    }
}
