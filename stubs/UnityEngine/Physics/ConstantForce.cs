// Stand-in of Unity's ConstantForce (pushes its Rigidbody each fixed step) for running the scripts off-engine.
namespace UnityEngine
{
    public class ConstantForce : Behaviour
    {
        public Vector3 force, relativeForce;

        internal void Apply()
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb == null) return;
            rb.AddForce(force);
            rb.AddForce(transform.TransformDirection(relativeForce));
        }

        internal override void OnComponentAwake() { base.OnComponentAwake(); Physics.Add(this); }
        internal override void OnComponentDestroyed() { base.OnComponentDestroyed(); Physics.Remove(this); }
    }
}
