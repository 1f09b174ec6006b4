/*
 * Stops a smoke effect from emitting after timeOut seconds and sets its particle animator to
 * remove the object once the remaining particles die out.
 */
using UnityEngine;

public class SmokeScript : MonoBehaviour
{
	public float timeOut = 0.5f;
	
	void Start ()
	{
		Invoke ("KillObject", timeOut);
	}
	
	public void KillObject ()
	{
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		if (emitter != null) {
			emitter.emit = false;
		}
		
		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		if (animator != null) {
			animator.autodestruct = true;
		}
	}
}
