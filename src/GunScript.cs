/*
 * Projectile behaviour: the object destroys itself after a timeout or on its first collision with
 * anything not tagged Rocket, and applies its damage to the tagged target it hit. Start schedules
 * KillObject, and OnCollisionEnter can call it earlier. Non-bullets spawn an explosion, and those
 * hitting the player tank also shake the main camera. Hits on enemy tanks can send the enemy's
 * NavMeshAgent toward the player tank.
 */
using UnityEngine;

public class GunScript : MonoBehaviour
{
	public GameObject explosionParticle;
	public bool IsBullet = false;
	public float damage = 3.0f;
	/// <summary>
	/// Seconds before the projectile removes itself if it hits nothing.
	/// </summary>
	float timeOut = 3.0f;
	
	void Start () {
		Invoke("KillObject", timeOut);
	}
	
	void OnCollisionEnter (Collision target)
	{
		// Contacts with other projectiles tagged Rocket are ignored, so this object survives and
		// keeps flying.
		if(target.gameObject.CompareTag("Rocket"))
		{
			return;
		}
		
		ContactPoint contact = target.contacts[0];
		
		// Rotates the explosion so its up axis follows the surface normal at the first contact
		// point.
		Quaternion hitRotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		
		if(!IsBullet) {
			Instantiate(explosionParticle, contact.point, hitRotation);
		}
		
		// Destroy is deferred until the end of the frame, so the damage code below still runs
		// after this call.
		KillObject();
		
		if (target.gameObject.CompareTag("PlayerTank"))
		{
			if (!IsBullet)
			{
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().hitShakeCamera();
			}
			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
		}
		else if (target.gameObject.CompareTag("EnemyTank")) {

			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);

			// Expects an AIController on the enemy tank or its children and a NavMeshAgent on the
			// hit object. The agent is only sent to the player's current position when it is
			// active and enabled.
			if (target.gameObject.GetComponentInChildren<AIController>().canTriggerOnHit)
			{
				GameObject player = GameObject.FindGameObjectWithTag("PlayerTank");

				if (player != null)
				{
					Vector3 playerTankPos = player.transform.position;
					if (target.gameObject.GetComponent<NavMeshAgent>().isActiveAndEnabled)
					{
						target.gameObject.GetComponent<NavMeshAgent>().SetDestination(playerTankPos);
					}
				}
			}
		}
		else if (target.gameObject.CompareTag("SAM"))
		{
			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage );
		}
	}

	void KillObject()
	{
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		if (emitter != null)
		{
			emitter.emit = false;
		}
		
		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		if (animator != null)
		{
			animator.autodestruct = true;
		}
		// Detaching lets child effects such as a smoke trail outlive the projectile; with
		// autodestruct set they remove themselves once their particles are gone.
		gameObject.transform.DetachChildren();
		
		Destroy(gameObject);
	}
}
