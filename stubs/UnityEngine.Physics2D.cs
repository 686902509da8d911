// Stand-in for the Unity engine: plain 2D physics (overlaps of circles and axis-aligned boxes, trigger and collision messages). Not Unity's code; written from the game's calls.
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

    /// <summary>3D collider: keeps its state only.</summary>
    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }

    /// <summary>Each frame, each pair of enabled 2D colliders on active objects that overlap (not on the
    /// same object or the same Rigidbody2D): trigger messages if either is a trigger, else
    /// OnCollisionEnter2D when they first touch.</summary>
    internal static class Physics2D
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
            List<Shape> shapes = new List<Shape>();
            foreach (GameObject root in Engine.Roots())
                Gather(root, shapes);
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
