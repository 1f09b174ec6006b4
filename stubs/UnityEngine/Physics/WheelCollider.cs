// Stand-in of Unity's WheelCollider (torque drives its rigidbody along the wheel's forward) for running the scripts off-engine.
using System;

namespace UnityEngine
{
    // Grounded when a solid collider of another body lies below the wheel centre within radius + suspensionDistance.
    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, mass = 20f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle;
        public float rpm { get; private set; }
        public bool isGrounded { get; private set; }

        internal override Shape Shape() => Ball(center, radius);

        // wheels: the body's enabled wheels, sharing its grip.
        internal void Drive(float dt, Rigidbody body, int wheels)
        {
            Vector3 p = transform.TransformPoint(center), up = transform.up;
            float r = Shape().r;
            isGrounded = Physics.Probe(p, -up, r + suspensionDistance, body);
            if (body == null || body.isKinematic || !isGrounded)
            {
                float spin = rpm * MathF.PI / 30f, acc = (motorTorque - Math.Sign(spin) * brakeTorque) / (0.5f * mass * radius * radius);
                float next = spin + acc * dt;
                rpm = (brakeTorque > 0f && Math.Sign(next) != Math.Sign(spin) ? 0f : next) * 30f / MathF.PI;
                return;
            }
            Vector3 fwd = Quaternion.AngleAxis(steerAngle, up) * transform.forward, side = Vector3.Cross(up, fwd);
            body.Push(fwd * (motorTorque / radius), p, false);
            float vf = Vector3.Dot(body.PointVelocity(p), fwd);
            float brake = Math.Min(Math.Abs(vf) * body.mass / wheels, brakeTorque / radius * dt);
            body.AddForce(fwd * (-Math.Sign(vf) * brake), ForceMode.Impulse);
            body.velocity -= side * (Vector3.Dot(body.velocity, side) / wheels);
            body.angularVelocity -= up * (Vector3.Dot(body.angularVelocity, up) * Math.Min(1f, 2f * dt / wheels));
            rpm = vf / (2f * MathF.PI * r) * 60f;
        }
    }
}
