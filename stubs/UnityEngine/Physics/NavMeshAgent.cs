// Stand-in of Unity's NavMeshAgent (walks straight over the ground plane to its destination) for running the scripts off-engine.
using System;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance;
        public bool updateRotation = true, isStopped;
        Vector3 target;
        float pace;

        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public Vector3 destination { get => target; set => SetDestination(value); }
        public float remainingDistance => hasPath ? Flat(target - transform.position).magnitude : 0f;

        // As the legacy agent did, a new destination also lifts a Stop().
        public bool SetDestination(Vector3 position)
        {
            if (!isActiveAndEnabled) return false;
            target = position;
            hasPath = true;
            isStopped = false;
            return true;
        }

        public void ResetPath() { hasPath = false; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        /// <summary>
        /// Speed climbs by acceleration each step and drops to zero at once on arrival with no
        /// braking beforehand, whereas Unity's agent slows on approach by default.
        /// </summary>
        internal void Tick(float dt)
        {
            Vector3 to = Flat(target - transform.position);
            float left = to.magnitude - stoppingDistance;
            if (!isActiveAndEnabled || !hasPath || isStopped || left <= 0f)
            {
                velocity = Vector3.zero;
                pace = 0f;
                return;
            }
            Vector3 dir = to.normalized;
            pace = Math.Min(speed, pace + acceleration * dt);
            float step = Math.Min(pace * dt, left);
            transform.position += dir * step;
            velocity = dir * (step / dt);
            if (!updateRotation) return;
            Vector3 e = transform.eulerAngles;
            float turn = Mathf.DeltaAngle(e.y, (float)(Math.Atan2(dir.x, dir.z) * 180.0 / Math.PI));
            transform.rotation = Quaternion.Euler(e.x, e.y + Math.Clamp(turn, -angularSpeed * dt, angularSpeed * dt), e.z);
        }

        internal override void OnComponentAwake() { base.OnComponentAwake(); Physics.Add(this); }
        internal override void OnComponentDestroyed() { base.OnComponentDestroyed(); Physics.Remove(this); }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : global::UnityEngine.NavMeshAgent
    {
    }
}
