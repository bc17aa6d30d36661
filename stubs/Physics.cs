// Stand-in for Unity's physics (UnityEngine), plainly: a Rigidbody moves by its velocity on the axes that its
// constraints leave free, falls under Physics.gravity and slows by drag; no collisions push bodies apart.
// Trigger messages go between a trigger box and a box with a Rigidbody, found by the overlap of their world boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag, angularDrag = 0.05f, mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 f) => force += f;
        /// <summary>Bodies never sleep here.</summary>
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        internal void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            _touching.Clear();
        }

        internal static void Step(float dt)
        {
            foreach (var body in Host.Live<Rigidbody>().Where(b => !b.isKinematic))
            {
                Vector3 v = body.velocity + body.force / body.mass * dt + gravity * dt;
                v *= Mathf.Clamp01(1 - body.drag * dt);
                if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                body.force = Vector3.zero;
                body.velocity = v;
                body.position += v * dt;
            }

            var boxes = Host.Live<BoxCollider>().ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = 0; j < boxes.Count; j++)
                    if (boxes[i].isTrigger && i != j && !(boxes[j].isTrigger && j < i)
                        && boxes[i].gameObject != boxes[j].gameObject
                        && (Body(boxes[i]) != null || Body(boxes[j]) != null) && Overlap(boxes[i], boxes[j]))
                        touching.Add((boxes[i], boxes[j]));

            foreach (var pair in touching)
                Send(pair, _touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in _touching.Where(p => !touching.Contains(p) && Host.Alive(p.Item1) && Host.Alive(p.Item2)))
                Send(pair, "OnTriggerExit");
            _touching = touching;
        }

        static void Send((Collider, Collider) pair, string message)
        {
            Host.SendMessage(pair.Item1.gameObject, message, pair.Item2);
            Host.SendMessage(pair.Item2.gameObject, message, pair.Item1);
        }

        static Rigidbody Body(Component c)
        {
            for (Transform t = c.transform; !(t is null); t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody body)
                    return body;
            return null;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            a.Box(out var minA, out var maxA);
            b.Box(out var minB, out var maxB);
            return minA.x <= maxB.x && minB.x <= maxA.x && minA.y <= maxB.y && minB.y <= maxA.y
                && minA.z <= maxB.z && minB.z <= maxA.z;
        }
    }
}
