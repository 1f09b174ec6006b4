// Stand-in of Unity's legacy ParticleEmitter and ParticleAnimator (autodestruct) for running the scripts off-engine.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct;

        // Checked each fixed step: autodestruct takes the object once its emitter has stopped.
        internal void Check()
        {
            ParticleEmitter e = GetComponent<ParticleEmitter>();
            if (autodestruct && (e == null || !e.emit)) Destroy(gameObject);
        }

        internal override void OnComponentAwake() { base.OnComponentAwake(); Physics.Add(this); }
        internal override void OnComponentDestroyed() { base.OnComponentDestroyed(); Physics.Remove(this); }
    }
}
