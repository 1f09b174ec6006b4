// Stand-in of Unity's Rigidbody (integrated each fixed step) for running the scripts off-engine.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        Vector3 accel, dv, angAccel, dw;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: accel += force / mass; break;
                case ForceMode.Acceleration: accel += force; break;
                case ForceMode.Impulse: dv += force / mass; break;
                default: dv += force; break;
            }
        }

        /// <summary>
        /// Distance and direction are measured from the body's position and the force acts at its
        /// centre, so no spin results; Unity measures to the nearest point of the body's colliders
        /// and can add torque.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = transform.position - explosionPosition;
            if (explosionRadius > 0f && d.magnitude > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - d.magnitude / explosionRadius : 1f;
            Vector3 dir = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * (explosionForce * falloff), mode);
        }

        // Wheels push here: the force moves the body and turns it about its own up axis only.
        internal void Push(Vector3 force, Vector3 at, bool impulse)
        {
            AddForce(force, impulse ? ForceMode.Impulse : ForceMode.Force);
            Vector3 up = transform.up;
            Collider c = GetComponent<Collider>();
            Vector3 e = c != null ? c.Shape().e : new Vector3(0.5f, 0.5f, 0.5f);
            float inertia = mass * Math.Max(e.x * e.x + e.z * e.z, 0.01f) / 3f;
            Vector3 spin = up * (Vector3.Dot(Vector3.Cross(at - transform.position, force), up) / inertia);
            if (impulse) dw += spin; else angAccel += spin;
        }

        internal Vector3 PointVelocity(Vector3 p) => velocity + Vector3.Cross(angularVelocity, p - transform.position);

        internal void Step(float dt)
        {
            Vector3 a = accel, da = dv, aa = angAccel, dda = dw;
            accel = dv = angAccel = dw = Vector3.zero;
            if (isKinematic) return;
            if (useGravity) a += Physics.gravity;
            velocity = Freeze((velocity + a * dt + da) * Math.Max(0f, 1f - drag * dt), (int)RigidbodyConstraints.FreezePositionX);
            angularVelocity = Freeze((angularVelocity + aa * dt + dda) * Math.Max(0f, 1f - angularDrag * dt), (int)RigidbodyConstraints.FreezeRotationX);
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * 57.29578f, angularVelocity / w) * transform.rotation;
        }

        Vector3 Freeze(Vector3 v, int bit)
        {
            int c = (int)constraints;
            return new Vector3((c & bit) != 0 ? 0f : v.x, (c & bit << 1) != 0 ? 0f : v.y, (c & bit << 2) != 0 ? 0f : v.z);
        }

        internal override void OnComponentAwake() { base.OnComponentAwake(); Physics.Add(this); }
        internal override void OnComponentDestroyed() { base.OnComponentDestroyed(); Physics.Remove(this); }
    }
}
