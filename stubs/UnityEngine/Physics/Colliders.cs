// Stand-in of Unity's colliders as world-space bounding shapes (box or sphere) for running the scripts off-engine.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        bool on = true;

        public bool enabled
        {
            get => on;
            set { if (!value) Physics.Forget(this); on = value; }
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds { get { Shape s = Shape(); return new Bounds(s.c, s.e * 2f); } }

        internal virtual Shape Shape() => Box(Vector3.zero, Vector3.one);

        /// <summary>
        /// Contacts use the world axis-aligned box that encloses the rotated box, so a rotated box
        /// reaches further here than in Unity, which tests the box in its true orientation.
        /// </summary>
        internal Shape Box(Vector3 center, Vector3 size)
        {
            Vector3 s = transform.lossyScale;
            Vector3 ax = transform.TransformDirection(Vector3.right) * Math.Abs(size.x * s.x * 0.5f);
            Vector3 ay = transform.TransformDirection(Vector3.up) * Math.Abs(size.y * s.y * 0.5f);
            Vector3 az = transform.TransformDirection(Vector3.forward) * Math.Abs(size.z * s.z * 0.5f);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Shape { c = transform.TransformPoint(center), e = e };
        }

        internal Shape Ball(Vector3 center, float radius)
        {
            Vector3 s = transform.lossyScale;
            float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Shape { c = transform.TransformPoint(center), e = new Vector3(r, r, r), r = r, round = true };
        }

        internal override void OnComponentAwake() { base.OnComponentAwake(); Physics.Add(this); }
        internal override void OnComponentDestroyed() { base.OnComponentDestroyed(); Physics.Remove(this); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Shape Shape() => Box(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Shape Shape() => Ball(center, radius);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;

        internal override Shape Shape()
        {
            // The capsule becomes its bounding box with the rounded ends filled in, unlike Unity's
            // capsule shape, and a height below the diameter is raised to the diameter.
            float d = 2f * radius, h = Math.Max(height, d);
            return Box(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
        }
    }

    // Without a mesh, a MeshCollider is the unit box scaled by its transform.
    public class MeshCollider : Collider
    {
    }

    // An axis-aligned box (centre c, half extents e), or a ball of radius r when round.
    internal struct Shape
    {
        public Vector3 c, e;
        public float r;
        public bool round;

        public Vector3 Closest(Vector3 p)
        {
            if (round) return (p - c).magnitude <= r ? p : c + (p - c).normalized * r;
            return new Vector3(Math.Clamp(p.x, c.x - e.x, c.x + e.x), Math.Clamp(p.y, c.y - e.y, c.y + e.y), Math.Clamp(p.z, c.z - e.z, c.z + e.z));
        }

        public bool Overlaps(Shape o)
        {
            if (round && o.round) return (c - o.c).magnitude <= r + o.r;
            if (round) return (o.Closest(c) - c).magnitude <= r;
            if (o.round) return (Closest(o.c) - o.c).magnitude <= o.r;
            return Math.Abs(c.x - o.c.x) <= e.x + o.e.x && Math.Abs(c.y - o.c.y) <= e.y + o.e.y && Math.Abs(c.z - o.c.z) <= e.z + o.e.z;
        }

        // Entry distance along the unit direction d; a ray starting inside counts (at 0) only when inside is set.
        public bool Ray(Vector3 o, Vector3 d, bool inside, out float t, out Vector3 n)
        {
            t = 0f;
            n = -d;
            if (round)
            {
                Vector3 m = o - c;
                float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - r * r, disc = b * b - q;
                if (q <= 0f) return inside;
                if (b > 0f || disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                n = (o + d * t - c).normalized;
                return true;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i] - c[i]) > e[i]) return false;
                    continue;
                }
                float t1 = (c[i] - e[i] - o[i]) / d[i], t2 = (c[i] + e[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (far < near || far < 0f) return false;
            if (near <= 0f) return inside;
            t = near;
            n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            return true;
        }
    }
}
