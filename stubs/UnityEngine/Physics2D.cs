// Stand-in for UnityEngine's 2D physics (Rigidbody2D, Collider2D, CircleCollider2D, BoxCollider2D,
// PhysicsMaterial2D, Collision2D, ContactPoint2D, RaycastHit2D, ForceMode2D, Physics2D), written
// from what the game's scripts and prefabs use. A small fixed-step solver: bodies integrate gravity
// and forces and move their transform; a dynamic body is pushed out of colliders that have no body
// and loses the velocity into them (or has it reflected, by the colliders' PhysicsMaterial2D
// bounciness); two bodies never push each other and exchange no collision messages; triggers
// report to both sides when at least one side has a body.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0 }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public bool isKinematic;
        public float mass = 1f;
        Vector2 m_Velocity;
        internal float forceX, forceY; // pushes gathered until the next step

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            forceX += force.x; forceY += force.y;
        }
    }

    /// <summary>A collider's material (set in the prefab): bounciness 1 sends a body back from a
    /// collider without a body at the speed it came in, 0 (no material) stops it.</summary>
    [Serializable]
    public class PhysicsMaterial2D
    {
        public float bounciness;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        /// <summary>The nearest Rigidbody2D on this object or a parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract Physics2D.Shape GetShape();

        internal Vector3 WorldCenter() { return transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Physics2D.Shape GetShape()
        {
            Vector3 c = WorldCenter(), s = transform.lossyScale;
            return new Physics2D.Shape { box = false, cx = c.x, cy = c.y, ux = 1f, uy = 0f,
                hx = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Physics2D.Shape GetShape()
        {
            Vector3 c = WorldCenter();
            Vector3 ex = transform.TransformVector(new Vector3(size.x * 0.5f, 0f, 0f));
            Vector3 ey = transform.TransformVector(new Vector3(0f, size.y * 0.5f, 0f));
            float hx = MathF.Sqrt(ex.x * ex.x + ex.y * ex.y), hy = MathF.Sqrt(ey.x * ey.x + ey.y * ey.y);
            Physics2D.Shape sh = new Physics2D.Shape { box = true, cx = c.x, cy = c.y, hx = hx, hy = hy, ux = 1f, uy = 0f };
            if (hx > 1e-9f) { sh.ux = ex.x / hx; sh.uy = ex.y / hx; }
            else if (hy > 1e-9f) { sh.ux = ey.y / hy; sh.uy = -ey.x / hy; }
            return sh;
        }
    }

    public struct ContactPoint2D
    {
        internal Vector2 m_Point;
        public Vector2 point { get { return m_Point; } }
    }

    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal ContactPoint2D[] m_Contacts;

        /// <summary>The object hit (the other side).</summary>
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public ContactPoint2D[] contacts { get { return m_Contacts; } }
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        public Collider2D collider { get { return m_Collider; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        const float Slop = 1e-4f; // a gap this small (world units) still counts as touching

        /// <summary>A collider in world space: a circle (radius hx) or a box (half sizes hx, hy
        /// along the unit axis u and its left normal).</summary>
        internal struct Shape { public bool box; public float cx, cy, ux, uy, hx, hy; }

        sealed class Contact
        {
            public Collider2D a, b;     // in a collision, a is the dynamic body's collider
            public bool trigger;
            public float px, py;        // contact point
        }

        sealed class PairComparer : IEqualityComparer<Contact>
        {
            public bool Equals(Contact p, Contact q)
            {
                return ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);
            }
            public int GetHashCode(Contact p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
        }

        static HashSet<Contact> s_Contacts = new HashSet<Contact>(new PairComparer());

        static Physics2D()
        {
            Engine.OnReset += () => { s_Contacts.Clear(); gravity = new Vector2(0f, -9.81f); };
        }

        static bool Live(Collider2D c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static float Bounciness(Collider2D c) { return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0f; }

        /// <summary>One physics step; the frame loop calls it after each FixedUpdate step.</summary>
        internal static void Simulate(float dt)
        {
            if (dt <= 0f) return;
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb == null) continue;
                float vx = rb.velocity.x, vy = rb.velocity.y;
                if (!rb.isKinematic)
                {
                    float m = rb.mass > 0f ? rb.mass : 1f;
                    vx += (gravity.x * rb.gravityScale + rb.forceX / m) * dt;
                    vy += (gravity.y * rb.gravityScale + rb.forceY / m) * dt;
                    rb.velocity = new Vector2(vx, vy);
                }
                rb.forceX = rb.forceY = 0f;
                if (vx != 0f || vy != 0f)
                {
                    Vector3 p = rb.transform.position;
                    rb.transform.position = new Vector3(p.x + vx * dt, p.y + vy * dt, p.z);
                }
            }

            List<Collider2D> cols = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (Live(c)) cols.Add(c);
            int n = cols.Count;
            Rigidbody2D[] bodies = new Rigidbody2D[n];
            Shape[] shapes = new Shape[n];
            for (int i = 0; i < n; i++) { bodies[i] = cols[i].attachedRigidbody; shapes[i] = cols[i].GetShape(); }

            HashSet<Contact> now = new HashSet<Contact>(s_Contacts.Comparer);
            float nx, ny, depth, px, py;
            // Dynamic bodies against colliders without a body: push out, drop the velocity into them.
            for (int i = 0; i < n; i++)
            {
                Rigidbody2D rb = bodies[i];
                if (rb == null || rb.isKinematic || cols[i].isTrigger) continue;
                Shape a = cols[i].GetShape();
                for (int j = 0; j < n; j++)
                {
                    if (bodies[j] != null || cols[j].isTrigger) continue;
                    if (!Overlap(a, shapes[j], out nx, out ny, out depth, out px, out py) || depth <= -Slop) continue;
                    now.Add(new Contact { a = cols[i], b = cols[j], px = px, py = py });
                    if (depth > 0f)
                    {
                        Vector2 v = rb.velocity;
                        Vector3 p = rb.transform.position;
                        rb.transform.position = new Vector3(p.x - nx * depth, p.y - ny * depth, p.z);
                        float into = v.x * nx + v.y * ny;
                        float e = 1f + Math.Max(Bounciness(cols[i]), Bounciness(cols[j]));
                        if (into > 0f) rb.velocity = new Vector2(v.x - nx * into * e, v.y - ny * into * e);
                        a = cols[i].GetShape();
                    }
                }
            }
            for (int i = 0; i < n; i++) if (bodies[i] != null) shapes[i] = cols[i].GetShape();
            // Triggers touching anything, where at least one side has a body (not the same one).
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    if (bodies[i] == null ? bodies[j] == null : ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (Overlap(shapes[i], shapes[j], out nx, out ny, out depth, out px, out py) && depth > -Slop)
                        now.Add(new Contact { a = cols[i], b = cols[j], trigger = true });
                }

            HashSet<Contact> before = s_Contacts;
            s_Contacts = now;
            foreach (Contact k in new List<Contact>(now))
            {
                bool stay = before.Remove(k);
                if (k.trigger) { if (!stay) SendPair(k, "OnTriggerEnter2D", true); }
                else SendPair(k, stay ? "OnCollisionStay2D" : "OnCollisionEnter2D", true);
            }
            foreach (Contact k in before)
                SendPair(k, k.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D", false);
        }

        static void SendPair(Contact k, string msg, bool needLive)
        {
            Send(k.a, k.b, k, msg, needLive);
            Send(k.b, k.a, k, msg, needLive);
        }

        /// <summary>Sends to the collider's object and, if elsewhere, to its body's object. Destroyed or
        /// inactive receivers get nothing; Enter/Stay also skip a disabled collider.</summary>
        static void Send(Collider2D self, Collider2D other, Contact k, string msg, bool needLive)
        {
            if (self == null || (needLive ? !Live(self) : !self.gameObject.activeInHierarchy)) return;
            object arg = other;
            if (!k.trigger)
                arg = new Collision2D { m_Collider = other, m_Contacts = new[] { new ContactPoint2D { m_Point = new Vector2(k.px, k.py) } } };
            GameObject go = self.gameObject;
            go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D rb = self != null ? self.attachedRigidbody : null;
            if (rb != null && !ReferenceEquals(rb.gameObject, go)) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Casts a ray against every live collider (triggers too) on the mask's layers and
        /// returns the nearest hit; with a zero direction, the collider under the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float len = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = len > 1e-9f ? direction.x / len : 0f, dy = len > 1e-9f ? direction.y / len : 0f;
            float best = float.PositiveInfinity;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!Live(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = RayHit(c.GetShape(), origin.x, origin.y, dx, dy);
                if (t < 0f || t > distance || t >= best) continue;
                best = t;
                hit.m_Collider = c;
            }
            return hit;
        }

        // ---- geometry ----

        /// <summary>Distance along the unit ray to the shape (0 when the origin is inside), or -1.</summary>
        static float RayHit(Shape s, float ox, float oy, float dx, float dy)
        {
            float rx = ox - s.cx, ry = oy - s.cy;
            if (!s.box)
            {
                float c = rx * rx + ry * ry - s.hx * s.hx;
                if (c <= 0f) return 0f;
                float b = rx * dx + ry * dy, disc = b * b - c;
                if (b >= 0f || disc < 0f) return -1f;
                return -b - MathF.Sqrt(disc);
            }
            float vx = -s.uy, vy = s.ux;
            float lo = rx * s.ux + ry * s.uy, l1 = rx * vx + ry * vy; // origin in box space
            float d0 = dx * s.ux + dy * s.uy, d1 = dx * vx + dy * vy;
            float tmin = 0f, tmax = float.PositiveInfinity;
            if (!Slab(lo, d0, s.hx, ref tmin, ref tmax) || !Slab(l1, d1, s.hy, ref tmin, ref tmax)) return -1f;
            return tmin;
        }

        static bool Slab(float o, float d, float h, ref float tmin, ref float tmax)
        {
            if (MathF.Abs(d) < 1e-9f) return MathF.Abs(o) <= h;
            float t1 = (-h - o) / d, t2 = (h - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            tmin = MathF.Max(tmin, t1); tmax = MathF.Min(tmax, t2);
            return tmin <= tmax;
        }

        /// <summary>Overlap test: normal (nx, ny) points from a to b, depth is the penetration
        /// (negative: the gap), (px, py) the contact point. False when clearly apart.</summary>
        static bool Overlap(Shape a, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
        {
            if (!a.box && !b.box)
            {
                float dx = b.cx - a.cx, dy = b.cy - a.cy, d = MathF.Sqrt(dx * dx + dy * dy);
                nx = d > 1e-9f ? dx / d : 0f; ny = d > 1e-9f ? dy / d : 1f;
                depth = a.hx + b.hx - d;
                px = a.cx + nx * (a.hx - depth * 0.5f); py = a.cy + ny * (a.hx - depth * 0.5f);
                return depth > -Slop;
            }
            if (a.box && !b.box) return CircleBox(b, a, out nx, out ny, out depth, out px, out py);
            if (!a.box)
            {
                bool r = CircleBox(a, b, out nx, out ny, out depth, out px, out py);
                nx = -nx; ny = -ny;
                return r;
            }
            return BoxBox(a, b, out nx, out ny, out depth, out px, out py);
        }

        /// <summary>Circle c against box b; the normal points from the box toward the circle and
        /// the point is on the box surface.</summary>
        static bool CircleBox(Shape c, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
        {
            float vx = -b.uy, vy = b.ux, rx = c.cx - b.cx, ry = c.cy - b.cy;
            float lx = rx * b.ux + ry * b.uy, ly = rx * vx + ry * vy;
            float qx = Math.Clamp(lx, -b.hx, b.hx), qy = Math.Clamp(ly, -b.hy, b.hy);
            float ox = lx - qx, oy = ly - qy, d = MathF.Sqrt(ox * ox + oy * oy);
            float mx, my; // normal in box space
            if (d > 1e-9f) { mx = ox / d; my = oy / d; depth = c.hx - d; }
            else if (b.hx - MathF.Abs(lx) < b.hy - MathF.Abs(ly))
            { mx = lx < 0f ? -1f : 1f; my = 0f; qx = mx * b.hx; depth = c.hx + b.hx - MathF.Abs(lx); }
            else { mx = 0f; my = ly < 0f ? -1f : 1f; qy = my * b.hy; depth = c.hx + b.hy - MathF.Abs(ly); }
            nx = mx * b.ux + my * vx; ny = mx * b.uy + my * vy;
            px = b.cx + qx * b.ux + qy * vx; py = b.cy + qx * b.uy + qy * vy;
            return depth > -Slop;
        }

        /// <summary>Separating axes of two boxes; the point is the mean of the corners of each box
        /// lying in the other (the midpoint of the centres when none does).</summary>
        static bool BoxBox(Shape a, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
        {
            float dx = b.cx - a.cx, dy = b.cy - a.cy;
            nx = 0f; ny = 1f; depth = float.PositiveInfinity; px = (a.cx + b.cx) * 0.5f; py = (a.cy + b.cy) * 0.5f;
            float[] axes = { a.ux, a.uy, -a.uy, a.ux, b.ux, b.uy, -b.uy, b.ux };
            for (int i = 0; i < 8; i += 2)
            {
                float ax = axes[i], ay = axes[i + 1], dist = dx * ax + dy * ay;
                float o = Extent(a, ax, ay) + Extent(b, ax, ay) - MathF.Abs(dist);
                if (o < depth) { depth = o; nx = dist < 0f ? -ax : ax; ny = dist < 0f ? -ay : ay; }
            }
            if (depth <= -Slop) return false;
            float sx = 0f, sy = 0f; int cnt = 0;
            Corners(a, b, ref sx, ref sy, ref cnt);
            Corners(b, a, ref sx, ref sy, ref cnt);
            if (cnt > 0) { px = sx / cnt; py = sy / cnt; }
            return true;
        }

        static float Extent(Shape s, float ax, float ay)
        {
            return s.hx * MathF.Abs(s.ux * ax + s.uy * ay) + s.hy * MathF.Abs(-s.uy * ax + s.ux * ay);
        }

        static void Corners(Shape s, Shape inside, ref float sx, ref float sy, ref int cnt)
        {
            for (int i = 0; i < 4; i++)
            {
                float fx = (i & 1) == 0 ? s.hx : -s.hx, fy = (i & 2) == 0 ? s.hy : -s.hy;
                float x = s.cx + fx * s.ux - fy * s.uy, y = s.cy + fx * s.uy + fy * s.ux;
                float rx = x - inside.cx, ry = y - inside.cy;
                if (MathF.Abs(rx * inside.ux + ry * inside.uy) <= inside.hx + Slop && MathF.Abs(-rx * inside.uy + ry * inside.ux) <= inside.hy + Slop)
                { sx += x; sy += y; cnt++; }
            }
        }
    }
}
