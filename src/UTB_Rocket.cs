using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Projectile that damages walls and HQs on contact, then pushes the bodies around it away and
/// removes itself; one that hits nothing removes itself after timeOut seconds.
/// </summary>
public class UTB_Rocket : MonoBehaviour {

	public GameObject explosionParticle;
	public bool IsBullet;
	public float damage = 10.0f;
	public float radius = 5.0f;
	public float power = 350.0f;
	public float timeOut = 5.0f;

	// Use this for initialization
	void Start () 
	{
		// Removes rockets that never hit anything.
		Invoke ("KillObject", timeOut);
	}

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	void OnCollisionEnter(Collision collision) 
	{
		if (collision.gameObject.tag.Equals ("Wall")) {
			// Throws if a Wall-tagged object has no HealthControllerPlayer.
			HealthControllerPlayer controller = collision.gameObject.GetComponent<HealthControllerPlayer>();
			controller.getHitWithDamage(damage);
		}

		if (collision.gameObject.tag.Equals ("HQ")) {
			UTB_HealthController controller = collision.gameObject.GetComponentInParent<UTB_HealthController>();
			controller.UpdateHealth(damage);
		}

		// The effect is aligned so its down axis follows the first contact normal.
		Instantiate(explosionParticle, transform.position, Quaternion.FromToRotation(Vector3.down, collision.contacts[0].normal));
		StartCoroutine(CreateExplosion(transform.position));
	}

	IEnumerator CreateExplosion(Vector3 explosionPos)
	{
		yield return null;

		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
		foreach(Collider hit in colliders) 
		{
			Rigidbody rb = hit.GetComponent<Rigidbody>();
			if(rb != null) 
			{
				print (rb.name);
				rb.AddExplosionForce(power, explosionPos, radius, 1);
			}
		}

		Destroy (gameObject);
	}

	/// <summary>
	/// Kills the game object.
	/// </summary>
	void KillObject()
	{
        ParticleEmitter firstP = gameObject.GetComponentInChildren<ParticleEmitter>();
        if (firstP != null)
        {
            firstP.emit = false;
        }
        ParticleAnimator secP = gameObject.GetComponentInChildren<ParticleAnimator>();
        if (secP != null)
        {
            secP.autodestruct = true;
        }
        // Children are detached so trailing particles can outlive the rocket and fade out.
        transform.DetachChildren();
        Destroy(gameObject);
	}
}
