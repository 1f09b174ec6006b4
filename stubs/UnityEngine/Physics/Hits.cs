// Stand-in of Unity's RaycastHit, Collision and ContactPoint for running the scripts off-engine.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? (rigidbody != null ? rigidbody.transform : collider.transform) : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    // What one collider of a touching pair is told about the other.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
    }
}
