// Stands in for Unity's engine: colliders, Rigidbody, trigger overlaps (OnTriggerEnter) and OnMouse* for 2D circle colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// These flags are only stored; no gravity, forces or motion are simulated, unlike Unity's
        /// Rigidbody.
        /// </summary>
        public bool useGravity = true, isKinematic;
        public Vector3 position { get { return transform.position; } }
    }

    internal static class PhysicsStep
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<CircleCollider2D> over = new HashSet<CircleCollider2D>(), pressed = new HashSet<CircleCollider2D>();

        internal static void Reset() { touching.Clear(); over.Clear(); pressed.Clear(); }

        internal static void Run()
        {
            var cols = new List<Collider>();
            var circles = new List<CircleCollider2D>();
            foreach (GameObject go in PlayerLoop.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go._components)
                        if (c is Collider col && col.enabled) cols.Add(col);
                        else if (c is CircleCollider2D cc && cc.enabled) circles.Add(cc);
            var now = new HashSet<(Collider, Collider)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // A pair needs only one trigger and no Rigidbody, which Unity requires, and
                    // only OnTriggerEnter is ever sent; OnTriggerStay, OnTriggerExit and collision
                    // messages never fire here.
                    if (a._go == b._go || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) enter.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in enter)
            {
                Send(a._go, "OnTriggerEnter", b);
                Send(b._go, "OnTriggerEnter", a);
            }
            Mouse(circles);
        }

        static void Send(GameObject go, string message, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour && !c._destroyed) PlayerLoop.Call(c, message, arg);
        }

        static void Mouse(List<CircleCollider2D> circles)
        {
            over.RemoveWhere(c => !c);
            pressed.RemoveWhere(c => !c);
            bool held = Input.GetMouseButton(0), down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
            Vector2 mouse = Input.mousePosition;
            foreach (CircleCollider2D c in circles)
            {
                Vector2 center = c.transform.position;
                // The mouse position is compared directly with the collider's world position, with
                // no camera projection as Unity's OnMouse handling uses.
                bool inside = (mouse - center).magnitude <= c.radius * Math.Abs(c.transform.lossyScale.x);
                // Enter, Over and Exit fire only while button 0 is held, unlike Unity, which
                // tracks plain hovering; OnMouseDrag is never sent.
                bool isOver = held && inside, was = over.Contains(c);
                if (isOver && !was) { over.Add(c); Send(c._go, "OnMouseEnter", null); }
                if (down && inside) { pressed.Add(c); Send(c._go, "OnMouseDown", null); }
                if (isOver) Send(c._go, "OnMouseOver", null);
                if (up && pressed.Remove(c)) Send(c._go, "OnMouseUp", null);
                if (!isOver && was) { over.Remove(c); Send(c._go, "OnMouseExit", null); }
            }
        }

        static void Shape(Collider c, out Vector3 p0, out Vector3 p1, out float r)
        {
            Transform t = c.transform;
            Vector3 s = t.lossyScale;
            float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            if (c is CapsuleCollider cap)
            {
                Vector3 axis = cap.direction == 0 ? Vector3.right : cap.direction == 1 ? Vector3.up : Vector3.forward;
                float half = Math.Max(0, cap.height / 2 - cap.radius);
                p0 = t.TransformPoint(cap.center + axis * half);
                p1 = t.TransformPoint(cap.center - axis * half);
                r = cap.radius * k;
            }
            else { var sph = (SphereCollider)c; p0 = p1 = t.TransformPoint(sph.center); r = sph.radius * k; }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Shape(a, out Vector3 p0, out Vector3 p1, out float r);
            Shape(b, out Vector3 q0, out Vector3 q1, out float rb);
            return SegmentDistance(p0, p1, q0, q1) <= r + rb;
        }

        static float SegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r), s = 0, t = 0;
            if (a < 1e-8f && e < 1e-8f) return r.magnitude;
            if (a < 1e-8f) t = Mathf.Clamp01(f / e);
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e < 1e-8f) s = Mathf.Clamp01(-c / a);
                else
                {
                    float b = Vector3.Dot(d1, d2), den = a * e - b * b;
                    s = den > 1e-8f ? Mathf.Clamp01((b * f - c * e) / den) : 0;
                    t = (b * s + f) / e;
                    if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            return (p1 + d1 * s - (p2 + d2 * t)).magnitude;
        }
    }
}
