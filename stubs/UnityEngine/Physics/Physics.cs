// Stand-in of Unity's Physics (queries, and the fixed-step world that moves bodies and reports contacts) for running the scripts off-engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly List<Component> world = new List<Component>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        internal static void Add(Component c) { world.Add(c); }
        internal static void Remove(Component c)
        {
            world.RemoveAll(o => ReferenceEquals(o, c));
            if (!(c is Collider col)) return;
            Forget(col);
            ignored.RemoveWhere(k => ReferenceEquals(k.Item1, c) || ReferenceEquals(k.Item2, c));
        }

        // A collider that is disabled, deactivated or destroyed leaves its contacts without an Exit, as in Unity.
        internal static void Forget(Collider c)
        {
            foreach (var k in touching.Keys.Where(k => ReferenceEquals(k.Item1, c) || ReferenceEquals(k.Item2, c)).ToList()) touching.Remove(k);
        }

        internal static void ResetWorld()
        {
            world.Clear();
            ignored.Clear();
            touching.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        static bool Alive(Object o) => o != null;

        static List<T> Live<T>() where T : Component =>
            world.OfType<T>().Where(c => Alive(c) && c.gameObject.activeInHierarchy && (!(c is Collider k) || k.enabled)).ToList();

        static List<Collider> Solids() => Live<Collider>().Where(c => !(c is WheelCollider)).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // Nearest enabled collider in the mask whose shape the ray enters (triggers too; not one it starts inside).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Solids())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0 || !c.Shape().Ray(origin, d, false, out float t, out Vector3 n) || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
            }
            return hitInfo.collider != null;
        }

        internal static bool Probe(Vector3 origin, Vector3 direction, float length, Rigidbody own)
        {
            foreach (Collider c in Solids())
                if (!c.isTrigger && (own == null || c.attachedRigidbody != own) && c.Shape().Ray(origin, direction, true, out float t, out _) && t <= length) return true;
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            Shape ball = new Shape { c = position, e = new Vector3(radius, radius, radius), r = radius, round = true };
            return Solids().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Shape().Overlaps(ball)).ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (!Alive(collider1) || !Alive(collider2)) throw new NullReferenceException("IgnoreCollision needs two colliders");
            var k = Key(collider1, collider2);
            if (ignore) { ignored.Add(k); touching.Remove(k); } else ignored.Remove(k);
        }

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        internal static void Simulate(float dt)
        {
            foreach (ConstantForce f in Live<ConstantForce>()) if (f.enabled) f.Apply();
            List<WheelCollider> wheels = Live<WheelCollider>();
            foreach (WheelCollider w in wheels)
            {
                Rigidbody body = w.attachedRigidbody;
                w.Drive(dt, body, wheels.Count(o => o.attachedRigidbody == body));
            }
            foreach (Rigidbody rb in Live<Rigidbody>()) rb.Step(dt);
            foreach (NavMeshAgent a in Live<NavMeshAgent>()) a.Tick(dt);
            Contacts();
            foreach (ParticleAnimator p in Live<ParticleAnimator>()) p.Check();
        }

        // Pairs of shapes that overlap, one of them on a rigidbody: triggers when either is one, else collisions
        // (which need a body that is not kinematic). A body is pushed out of a static or kinematic solid.
        static void Contacts()
        {
            List<Collider> all = Solids();
            var present = new HashSet<Collider>(all, ReferenceEqualityComparer.Instance);
            Shape[] shapes = all.Select(c => c.Shape()).ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            var pushes = new List<(int, int)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody a = bodies[i], b = bodies[j];
                    if (a == null && b == null || a == b || !shapes[i].Overlaps(shapes[j])) continue;
                    var k = Key(all[i], all[j]);
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    bool movingA = a != null && !a.isKinematic, movingB = b != null && !b.isKinematic;
                    if (ignored.Contains(k) || !trigger && !movingA && !movingB) continue;
                    now[k] = trigger;
                    // Only a moving body against a static or kinematic solid is pushed apart, so
                    // two moving bodies report their collision but keep overlapping, whereas Unity
                    // separates them.
                    if (!trigger && movingA != movingB) pushes.Add(movingA ? (i, j) : (j, i));
                }
            var sends = new List<(Collider, Collider, bool, string)>();
            foreach (var p in now) sends.Add((p.Key.Item1, p.Key.Item2, p.Value, touching.ContainsKey(p.Key) ? "Stay" : "Enter"));
            foreach (var p in touching)
                if (!now.ContainsKey(p.Key) && present.Contains(p.Key.Item1) && present.Contains(p.Key.Item2)) sends.Add((p.Key.Item1, p.Key.Item2, p.Value, "Exit"));
            touching = now;
            foreach (var (a, b, trigger, phase) in sends)
            {
                if (trigger) { Send(a, "OnTrigger" + phase, b); Send(b, "OnTrigger" + phase, a); }
                else { Send(a, "OnCollision" + phase, Hit(a, b)); Send(b, "OnCollision" + phase, Hit(b, a)); }
            }
            foreach (var (i, j) in pushes) PushOut(bodies[i], shapes[i], shapes[j]);
        }

        /// <summary>
        /// A single contact point is reported, the point of the other shape nearest this shape's
        /// centre, whereas Unity may report several contact points.
        /// </summary>
        static Collision Hit(Collider self, Collider other)
        {
            Vector3 c = self.Shape().c, p = other.Shape().Closest(c), n = (c - p).normalized;
            if (n == Vector3.zero) n = (c - other.Shape().c).normalized;
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = p, normal = n == Vector3.zero ? Vector3.up : n } } };
        }

        /// <summary>
        /// The overlap is resolved on bounding boxes, spheres included, by moving the body out
        /// along the axis of least overlap and removing only its velocity into the surface, with no
        /// bounce or friction of the kind Unity's physic materials give.
        /// </summary>
        static void PushOut(Rigidbody body, Shape a, Shape b)
        {
            int i = 0;
            Vector3 gap = a.e + b.e - new Vector3(Math.Abs(a.c.x - b.c.x), Math.Abs(a.c.y - b.c.y), Math.Abs(a.c.z - b.c.z));
            for (int k = 1; k < 3; k++) if (gap[k] < gap[i]) i = k;
            Vector3 axis = Vector3.zero;
            axis[i] = a.c[i] < b.c[i] ? -1f : 1f;
            body.transform.position += axis * gap[i];
            float into = Vector3.Dot(body.velocity, axis);
            if (into < 0f) body.velocity -= axis * into;
        }

        // The message goes to every script of the collider's object (disabled ones too), and of its body's object.
        static void Send(Collider self, string message, object arg)
        {
            if (!Alive(self)) return;
            Deliver(self.gameObject, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Deliver(rb.gameObject, message, arg);
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (Alive(b)) Scripts.Call(b, Scripts.FindForArg(b.GetType(), message, arg), arg);
        }
    }
}
