/*
 * Runs on the projectile itself and removes it after timeOut seconds or on its first collision
 * with anything not tagged Rocket. On impact it spawns an explosion for non-bullets, then applies
 * damage according to the target's tag. Player tanks, enemy tanks and SAMs take damage through
 * HealthController, and units and HQ through a UTB_HealthController in the parent chain. Player
 * tanks also get a camera shake and a random sideways impulse, and enemy tanks that allow it are
 * steered toward the player tank.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour
{
	public GameObject explosionParticle;
	public bool IsBullet = false;
	public float damage = 3.0f;
	/// <summary>
	/// Default life of five seconds; Invoke uses whatever value the field holds when Start runs.
	/// </summary>
	public float timeOut = 5.0f;
	
	void Start ()
	{
		Invoke ("KillObject", timeOut);
	}
	
	void OnCollisionEnter (Collision target)
	{
		if (target.gameObject.CompareTag ("Rocket")) {
			return;
		}
		
		ContactPoint contact = target.contacts [0];
		
		Quaternion hitRotation = Quaternion.FromToRotation (Vector3.up, contact.normal);
		
		if (!IsBullet) {
			Instantiate (explosionParticle, contact.point, hitRotation);
		}
		
		// Destruction waits until the end of the frame, so the damage handling below still takes
		// effect.
		KillObject ();
		
		if (target.gameObject.CompareTag ("PlayerTank")) {
			if (!IsBullet) {
				GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraEffects>().hitShakeCamera();
			}
			target.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);
			// Each horizontal axis gets +0.7 or -0.7, because Random.Range(0,10) returns 0 to 9
			// and half of those are even. Scaled by 15000, this gives an impulse such as (10500,
			// 0, -10500).
			target.rigidbody.AddForce(new Vector3((Random.Range(0,10)%2==0)?0.7f:-0.7f,0, (Random.Range(0,10)%2==0)?0.7f:-0.7f)*15000,ForceMode.Impulse);
		} else if (target.gameObject.CompareTag ("EnemyTank")) {

			target.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);
			// The null check lets enemy tanks without an AIController still take damage without
			// being redirected.
			if (target.gameObject.GetComponentInChildren<AIController>() != null && target.gameObject.GetComponentInChildren<AIController>().canTriggerOnHit) {
				GameObject p = GameObject.FindGameObjectWithTag ("PlayerTank");
				
				if (p != null) {
					Vector3 playerTankPos = p.transform.position;
					if (target.gameObject.GetComponent<NavMeshAgent>().isActiveAndEnabled) {
						target.gameObject.GetComponent<NavMeshAgent> ().SetDestination (playerTankPos);
					}
				}
			}
		} else if (target.gameObject.CompareTag ("SAM")) {
			target.gameObject.GetComponent<HealthController> ().getHitWithDamage (damage);
		} else if (target.gameObject.CompareTag ("units")) {
			// Units and HQ take damage through a UTB_HealthController found on the hit object or
			// one of its parents.
			target.gameObject.GetComponentInParent<UTB_HealthController> ().UpdateHealth (damage);
		} else if (target.gameObject.CompareTag ("HQ")) {
			target.gameObject.GetComponentInParent<UTB_HealthController> ().UpdateHealth (damage);
		}
	}
	
	void KillObject ()
	{
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		if (emitter != null) {
			emitter.emit = false;
		}
		
		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		if (animator != null) {
			animator.autodestruct = true;
		}
		// Detached children such as trails stay behind and clean themselves up through
		// autodestruct.
		gameObject.transform.DetachChildren ();
		
		Destroy (gameObject);
	}
}
