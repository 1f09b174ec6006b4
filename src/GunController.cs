/*
 * Spawns projectile prefabs from the gun's transform and sets their motion, damage and collision
 * exclusions. Each fire variant instantiates the ConstantForce prefab at the gun's position and
 * rotation. It then takes the RocketScript from the new projectile to copy damage onto it, and
 * tells physics to ignore contacts between the projectile and the shooter's own colliders. fire()
 * and fireBullets() give the projectile a level start velocity from the gun's yaw plus a local
 * constant force, while fire(Transform) only sets a world-space force. FixedUpdate pins
 * SmallGunModel back to the local position captured in Start on every physics step.
 */
using UnityEngine;

public class GunController : MonoBehaviour
{
	public GameObject smoke;
	public ConstantForce rocketConstant;
	public GameObject ignoreCollision;
	public GameObject ignoreCollisionBody;
	public float rocketSpeed;
	public float damage = 0.0F;
	public float ammoCount;
	/// <summary>
	/// Subtracted on the local Y axis of the projectile's constant force in fire(), so rockets from
	/// that variant curve downward; fireBullets adds no downward part.
	/// </summary>
	public float downForce = 30;

	/// <summary>
	/// Holds the most recently spawned projectile; each fire call overwrites it.
	/// </summary>
	ConstantForce rocketPrefab;

	RocketScript bullet;
	public bool OverrideDamage = false;
	public GameObject SmallGunModel;

	/// <summary>
	/// Local position of SmallGunModel taken in Start and restored by FixedUpdate, so SmallGunModel
	/// must be assigned before Start runs.
	/// </summary>
	private Vector3 orignalPos;
	

	void Start ()
	{
		orignalPos = SmallGunModel.transform.localPosition;
	}

	public void fire ()
	{
		GameObject smokingRocket = Instantiate(smoke,transform.position,transform.rotation);
		// Parenting the muzzle smoke to the gun makes it follow the barrel as the gun moves.
		smokingRocket.transform.parent = gameObject.transform;
		
		rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
		// relativeForce acts in the projectile's local space, so it keeps pushing along the muzzle
		// direction and downward for as long as the rocket lives.
		rocketPrefab.relativeForce   = new Vector3 (0.0f, -downForce ,rocketSpeed);
		
		// Converts degrees to radians with 3.14 as pi; sin and cos of yaw give the horizontal
		// forward direction. For example, yaw 90° gives v about 1 and h about 0, so the rocket
		// starts along world +X at rocketSpeed. Pitch and roll are left out, so the start velocity
		// is level.
		float v = Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f/180);
		float h = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f/180);
		
		rocketPrefab.GetComponent<Rigidbody>().velocity = new Vector3(v*rocketSpeed,0,h*rocketSpeed);
		
		bullet = rocketPrefab.gameObject.GetComponent<RocketScript> ();
		bullet.damage = damage;
		// A collision is only ignored when the collider exists and is enabled, which keeps the
		// rocket from hitting the shooter as it spawns.
		if (ignoreCollision.GetComponent<Collider>() && ignoreCollision.GetComponent<Collider>().enabled)
		{
			Physics.IgnoreCollision(rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
		}
		
		if (ignoreCollisionBody.GetComponent<Collider>() && ignoreCollisionBody.GetComponent<Collider>().enabled)
		{
			Physics.IgnoreCollision(rocketPrefab.GetComponent<Collider>(), ignoreCollisionBody.GetComponent<Collider>());
		}

		smallGunFireAnimation();
	}

	void smallGunFireAnimation()
	{
	}

	void BackToOrignalPos() {
		
	}
	
	public void fire (Transform player)
	{
		GameObject smokingRocket =  Instantiate(smoke,transform.position,transform.rotation);
		smokingRocket.transform.parent = gameObject.transform;
		
		rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
		
		// TransformDirection turns local forward into world space. force is a world-space force
		// and no start velocity is set, so this projectile accelerates from rest.
		Vector3 sp = new Vector3(0,0,rocketSpeed);
		sp = gameObject.transform.TransformDirection(sp);
		
		rocketPrefab.force = sp;

		bullet = rocketPrefab.gameObject.GetComponent<RocketScript> ();
		bullet.damage = damage;
		Physics.IgnoreCollision(rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
	}
	
	public void fireBullets ()
	{
		// This writes the field, so any later fire() or fire(Transform) on this gun also uses 20
		// until rocketSpeed is set again.
		rocketSpeed = 20.0f;
		rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
		rocketPrefab.relativeForce   = new Vector3 (0.0f, 0.0f ,rocketSpeed);
		
		float v = Mathf.Sin(transform.rotation.eulerAngles.y * 3.14f/180);
		float h = Mathf.Cos(transform.rotation.eulerAngles.y * 3.14f/180);
		
		rocketPrefab.GetComponent<Rigidbody>().velocity = new Vector3(v*rocketSpeed,0,h*rocketSpeed);
		
		bullet = rocketPrefab.gameObject.GetComponent<RocketScript> ();
		bullet.damage = damage;
		
		Physics.IgnoreCollision(rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
	}
	
	
	void FixedUpdate(){

		// Runs every physics step and snaps the model back, cancelling any offset applied to it
		// between steps.
		SmallGunModel.transform.localPosition = orignalPos;
	}
	
}
