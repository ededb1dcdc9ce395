// Stand-in for the engine's 2D physics: box colliders (offset, size, isTrigger),
// overlap tests for the trigger messages Engine sends, and Physics2D.Raycast (nearest hit).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center
        {
            get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); }
        }
        internal virtual Vector2 HalfSize { get { return Vector2.zero; } }

        internal bool Contains(Vector2 p)
        {
            Vector2 c = Center, h = HalfSize;
            return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
        }

        internal bool Overlaps(Collider2D o)
        {
            Vector2 a = Center, b = o.Center, ha = HalfSize, hb = o.HalfSize;
            return Math.Abs(a.x - b.x) < ha.x + hb.x && Math.Abs(a.y - b.y) < ha.y + hb.y;
        }

        // Distance along a unit direction to this collider's edge, or -1.
        internal float RayDistance(Vector2 o, Vector2 d)
        {
            if (Contains(o)) return 0f;
            Vector2 c = Center, h = HalfSize;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = (i == 0 ? c.x : c.y) - (i == 0 ? h.x : h.y), hi = lo + 2 * (i == 0 ? h.x : h.y);
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return -1f; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmax >= tmin && tmin >= 0 ? tmin : -1f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// Only scale enters the half size, so the box stays aligned to the world axes whatever the
        /// transform's rotation, whereas Unity turns a BoxCollider2D with its transform.
        /// </summary>
        internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    /// <summary>
    /// This type holds no body state and nothing here moves it, unlike Unity's Rigidbody2D, which
    /// the physics step drives.
    /// </summary>
    public class Rigidbody2D : Component { }

    public class Collision2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            float bestDist = float.PositiveInfinity;
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col == null || !col.enabled) continue;
                    float t = col.RayDistance(origin, d);
                    if (t < 0 || t > distance || t >= bestDist) continue;
                    bestDist = t;
                    best.collider = col;
                    best.distance = t;
                    best.point = origin + d * t;
                }
            }
            return best;
        }
    }
}
