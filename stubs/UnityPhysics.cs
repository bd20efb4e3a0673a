// Stand-in for Unity's physics, plainly: no forces; each fixed step a Rigidbody's sphere is tested against the other colliders, and new contacts send OnCollisionEnter or OnTriggerEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }

        internal float Scale
        {
            get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        // The point of this collider, in world space, closest to p.
        internal virtual Vector3 Closest(Vector3 p) => transform.TransformPoint(center);
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius => radius * Scale;

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center), d = p - c;
            return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center), s = transform.lossyScale, result = c;
            Quaternion r = transform.rotation;
            Vector3[] axes = { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            float[] half = { Math.Abs(s.x * size.x) / 2, Math.Abs(s.y * size.y) / 2, Math.Abs(s.z * size.z) / 2 };
            for (int i = 0; i < 3; i++) result += axes[i] * Mathf.Clamp(Vector3.Dot(p - c, axes[i]), -half[i], half[i]);
            return result;
        }
    }

    // Unity's default capsule: along the local y axis.
    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z)); } }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center), axis = transform.up;
            float half = Math.Max(0, height * Math.Abs(transform.lossyScale.y) / 2 - WorldRadius);
            Vector3 onAxis = c + axis * Mathf.Clamp(Vector3.Dot(p - c, axis), -half, half);
            Vector3 d = p - onAxis;
            return d.magnitude <= WorldRadius ? p : onAxis + d.normalized * WorldRadius;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 best = transform.position;
            float bestDistance = float.MaxValue;
            // With no sharedMesh this counts the object's position as the collider's surface, so a
            // sphere reaching that point still touches; in Unity a mesh collider without a mesh
            // collides with nothing.
            if (sharedMesh == null) return best;
            Vector3[] v = sharedMesh.vertices;
            int[] t = sharedMesh.triangles;
            float bound = 0;
            foreach (Vector3 vertex in v) bound = Math.Max(bound, vertex.magnitude * Scale);
            if ((p - best).magnitude > bound + 10) return best;
            var world = new Vector3[v.Length];
            for (int i = 0; i < v.Length; i++) world[i] = transform.TransformPoint(v[i]);
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 q = Physics.ClosestOnTriangle(p, world[t[i]], world[t[i + 1]], world[t[i + 2]]);
                float d = (q - p).magnitude;
                if (d < bestDistance) { bestDistance = d; best = q; }
            }
            return best;
        }
    }

    /// <summary>
    /// This Rigidbody has no members and only marks a sphere as moving; Unity's Rigidbody carries
    /// velocity, mass and more.
    /// </summary>
    public class Rigidbody : Component { }

    /// <summary>
    /// Unity's Collision also carries contacts, impulse and relative velocity; this one carries
    /// only the other collider.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in Scene.objects)
                if (go.activeInHierarchy) colliders.AddRange(go.GetComponents<Collider>());
            colliders.RemoveAll(c => !c.enabled);
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            foreach (Collider body in colliders)
            {
                if (!(body is SphereCollider sphere) || body.GetComponent<Rigidbody>() == null) continue;
                Vector3 c = sphere.transform.TransformPoint(sphere.center);
                foreach (Collider other in colliders)
                {
                    if (other.gameObject == body.gameObject || (other.Closest(c) - c).magnitude > sphere.WorldRadius) continue;
                    now.Add((body, other));
                    if (!contacts.Contains((body, other))) entered.Add((body, other));
                }
            }
            contacts = now;
            foreach (var (body, other) in entered)
            {
                if (body == null || other == null || !other.enabled) continue;
                bool trigger = body.isTrigger || other.isTrigger;
                // Only the moving sphere's object is told; Unity also sends the message to the
                // other collider's object.
                foreach (Component script in body.gameObject.components.ToArray())
                    Scene.Send(script, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)other : new Collision { collider = other });
            }
        }

        // Closest point to p on the triangle abc (after Ericson, Real-Time Collision Detection 5.1.5).
        internal static Vector3 ClosestOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 ab = b - a, ac = c - a, ap = p - a;
            float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
            if (d1 <= 0 && d2 <= 0) return a;
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0 && d4 <= d3) return b;
            float vc = d1 * d4 - d3 * d2;
            if (vc <= 0 && d1 >= 0 && d3 <= 0) return a + ab * (d1 / (d1 - d3));
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
            if (d6 >= 0 && d5 <= d6) return c;
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0) return a + ac * (d2 / (d2 - d6));
            float va = d3 * d6 - d5 * d4;
            if (va <= 0 && d4 - d3 >= 0 && d5 - d6 >= 0) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
            float denom = 1 / (va + vb + vc);
            return a + ab * (vb * denom) + ac * (vc * denom);
        }
    }
}
