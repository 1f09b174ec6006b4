using UnityEngine;

/// <summary>
/// Rocket body: it explodes on its first non-rocket contact, or removes itself after timeOut
/// seconds.
/// </summary>
public class RocketScript1 : MonoBehaviour {

	public GameObject explosionParticle;
	public float damage = 3f;
	public float timeOut= 5f;
	public bool IsBullet;

	private void Start () 
	{
		Invoke("KillObject", timeOut);
	}
	
	private void OnCollisionEnter(Collision target)
	{
		// Rockets from the same pair touch when they spawn, so hits between rockets are ignored.
		if (target.gameObject.CompareTag("Rocket")) { return; }

		ContactPoint contact = target.contacts[0];
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		// Bullets are removed without the explosion effect.
		if (!IsBullet)
		{
			Instantiate(explosionParticle, contact.point, rotation);
		}
		KillObject();
	}
	private void KillObject()
	{
		// Emission stops, the animator is set to auto-destruct and the children are let go, so any
		// existing smoke fades out on its own.
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		if (emitter != null)
			emitter.emit = false;

		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		if (animator != null)
			animator.autodestruct = true;

		if (gameObject.transform.FindChild("RocketLevel08") != null)
			Destroy(gameObject.transform.FindChild("RocketLevel08").gameObject);
		gameObject.transform.DetachChildren();
		Destroy(gameObject);
	}
}
