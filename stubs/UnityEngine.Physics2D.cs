// Stand-in for the Unity engine: plain 2D physics (overlaps of circles and axis-aligned boxes, trigger and collision messages, point tests) and rays at 3D box colliders. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    /// <summary>Keeps its state; nothing moves it.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>Adds the force to velocity (unit mass over one second); nothing applies the velocity.</summary>
        public void AddForce(Vector2 force) { velocity += force; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }

        /// <summary>The other object.</summary>
        public GameObject gameObject { get; }
    }

    /// <summary>3D collider: only rays hit it (Physics.Raycast).</summary>
    public class Collider : Behaviour { }

    /// <summary>Centred on its object, size scaled by the transform, axis-aligned.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled BoxCollider on an active object that the ray enters at or after its origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float nearest = float.MaxValue;
            foreach (GameObject root in Engine.Roots())
                foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
                {
                    float t = box.on ? Enter(ray, box) : float.MaxValue;
                    if (t < nearest)
                    {
                        nearest = t;
                        hit.collider = box;
                    }
                }
            return hit.collider != null;
        }

        /// <summary>Slab test: the distance along the ray where it enters the box, or MaxValue.</summary>
        static float Enter(Ray ray, BoxCollider box)
        {
            Vector3 c = box.transform.position, s = box.transform.lossyScale;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] center = { c.x, c.y, c.z }, half = { Math.Abs(box.size.x * s.x) / 2f, Math.Abs(box.size.y * s.y) / 2f, Math.Abs(box.size.z * s.z) / 2f };
            float tMin = 0f, tMax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float lo = center[i] - half[i], hi = center[i] + half[i];
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo || o[i] > hi)
                        return float.MaxValue;
                    continue;
                }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : float.MaxValue;
        }
    }

    /// <summary>Each frame, each pair of enabled 2D colliders on active objects that overlap (not on the
    /// same object or the same Rigidbody2D): trigger messages if either is a trigger, else
    /// OnCollisionEnter2D when they first touch.</summary>
    public static class Physics2D
    {
        sealed class Shape
        {
            public Collider2D c;
            public Vector2 center, half;
            public float radius;
            public bool circle;
            public Rigidbody2D body;
        }

        static readonly Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Clear() { touching.Clear(); }

        static bool Live(Collider2D c) { return !c.destroyed && !c.go.destroyed && c.on && c.go.activeInHierarchy; }

        internal static void Step()
        {
            List<Shape> shapes = Shapes();
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if (a.c.go != b.c.go && (a.body == null || a.body != b.body) && Overlap(a, b))
                        now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
                }
            HashSet<(Collider2D, Collider2D)> seen = new HashSet<(Collider2D, Collider2D)>(now);
            foreach ((Collider2D, Collider2D) pair in now)
            {
                (Collider2D a, Collider2D b) = pair;
                bool trigger = a.isTrigger || b.isTrigger;
                bool stay = touching.ContainsKey(pair);
                touching[pair] = trigger;
                if (trigger)
                {
                    string message = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Send(a, message, b);
                    Send(b, message, a);
                }
                else if (!stay)
                {
                    if (Live(a) && Live(b))
                        Send(a, "OnCollisionEnter2D", new Collision2D(b.go));
                    if (Live(a) && Live(b))
                        Send(b, "OnCollisionEnter2D", new Collision2D(a.go));
                }
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in new List<KeyValuePair<(Collider2D, Collider2D), bool>>(touching))
                if (!seen.Contains(pair.Key))
                {
                    touching.Remove(pair.Key);
                    (Collider2D a, Collider2D b) = pair.Key;
                    if (pair.Value)
                    {
                        Send(a, "OnTriggerExit2D", b);
                        Send(b, "OnTriggerExit2D", a);
                    }
                }
        }

        /// <summary>Every enabled 2D collider on an active object that holds the point.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            Shape at = new Shape { circle = true, center = point };
            return Shapes().FindAll(s => Overlap(at, s)).ConvertAll(s => s.c).ToArray();
        }

        /// <summary>The enabled 2D colliders on active objects, as shapes in the world.</summary>
        static List<Shape> Shapes()
        {
            List<Shape> shapes = new List<Shape>();
            foreach (GameObject root in Engine.Roots())
                Gather(root, shapes);
            return shapes;
        }

        static void Gather(GameObject g, List<Shape> shapes)
        {
            if (!g.self)
                return;
            foreach (Component comp in g.components)
                if (comp is Collider2D c && c.on && !c.destroyed)
                    shapes.Add(ShapeOf(c));
            foreach (Transform child in g.tr.children)
                Gather(child.go, shapes);
        }

        /// <summary>Sent to every MonoBehaviour on the collider's own object, if that object is still active.</summary>
        static void Send(Collider2D to, string message, object arg)
        {
            if (to.destroyed || to.go.destroyed || !to.go.activeInHierarchy)
                return;
            foreach (Component c in to.go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Engine.Call(mb, message, arg);
        }

        static Shape ShapeOf(Collider2D c)
        {
            Vector3 scale = c.transform.lossyScale;
            float sx = Math.Abs(scale.x), sy = Math.Abs(scale.y);
            Shape s = new Shape { c = c, center = c.transform.position };
            if (c is CircleCollider2D circle)
            {
                s.circle = true;
                s.radius = circle.radius * Math.Max(sx, sy);
            }
            else if (c is BoxCollider2D box)
                s.half = new Vector2(box.size.x * sx / 2f, box.size.y * sy / 2f);
            for (Transform t = c.transform; t != null && s.body == null; t = t.up)
                s.body = t.go.GetComponent<Rigidbody2D>();
            return s;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.circle && b.circle)
                return Vector2.Distance(a.center, b.center) <= a.radius + b.radius;
            if (!a.circle && !b.circle)
                return Math.Abs(a.center.x - b.center.x) <= a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) <= a.half.y + b.half.y;
            Shape circ = a.circle ? a : b, rect = a.circle ? b : a;
            Vector2 nearest = new Vector2(Mathf.Clamp(circ.center.x, rect.center.x - rect.half.x, rect.center.x + rect.half.x),
                Mathf.Clamp(circ.center.y, rect.center.y - rect.half.y, rect.center.y + rect.half.y));
            return Vector2.Distance(nearest, circ.center) <= circ.radius;
        }
    }
}
