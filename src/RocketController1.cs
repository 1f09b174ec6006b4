/*
 * Spawns rocket and bullet projectiles from the launcher's transform and passes each one its
 * damage through RocketScript1. fire(target) chooses between one straight rocket and a homing pair
 * steered by the Home coroutine; fire(Transform) and fireBullets each launch one unguided shot.
 * rocketSpeed is shared state: Start sets it to 1000, fireBullets overwrites it with 20, and Home
 * rereads it every frame. The rocket field keeps only the last projectile configured.
 */
using UnityEngine;
using System.Collections;

public class RocketController1 : MonoBehaviour {

	public GameObject smoke;
	public ConstantForce rocketConstant;
	public GameObject ignoreCollision;
	public float rocketSpeed;
	public float damage;
	public float ammoCount;
	private ConstantForce rocketPrefab;
	private RocketScript1 rocket;
	public  bool OverrideDamage;

	private void Start(){
		// This overrides any inspector value at startup, so fire and Home use 1000 until
		// fireBullets lowers it.
		rocketSpeed = 1000f;
	}
	
	public void fire(GameObject target = null)
	{
		// No target, or a target closer than 30 units, gets one straight rocket at double damage.
		// For example, a target 25 units away takes this branch, while one 40 units away gets the
		// homing pair.
		if(target == null || Vector3.Distance(target.transform.position, transform.position) < 30) {
			GameObject smokeClone = Instantiate(smoke, transform.position, transform.rotation);
			smokeClone.transform.parent = gameObject.transform;
			rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
			// relativeForce pushes along the rocket's own forward axis for as long as the
			// component exists.
			rocketPrefab.relativeForce = new Vector3(0, 0 , rocketSpeed);
			
			rocket = rocketPrefab.gameObject.GetComponent<RocketScript1>();
			rocket.damage = damage*2;

			// Collision is ignored only when the ignoreCollision object has an enabled collider;
			// otherwise the rocket can hit it.
			if (ignoreCollision.GetComponent<Collider>() && ignoreCollision.GetComponent<Collider>().enabled)
			{
				Physics.IgnoreCollision(rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
			}
		}
		else {
			GameObject smokeClone = Instantiate(smoke, transform.position, transform.rotation);
			smokeClone.transform.parent = gameObject.transform;

			rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
			// The pair is spread 3 units to each side along the right axis, yawed plus or minus 5
			// degrees, and pitched -75 degrees nose up, so both leave steeply before Home turns
			// them.
			rocketPrefab.transform.localPosition += rocketPrefab.transform.right * -3;
			// Parenting to the launcher means any launcher movement also carries these rockets
			// while they fly.
			rocketPrefab.transform.parent = transform;
			rocketPrefab.transform.localRotation = Quaternion.Euler(new Vector3(-75.0f, 5.0f, 0));
			
			rocket = rocketPrefab.gameObject.GetComponent<RocketScript1>();
			rocket.damage = damage;

			// No relativeForce is set in this branch; Home moves and steers the rocket instead.
			StartCoroutine(Home(target.transform, rocketPrefab.transform));

			if (ignoreCollision.GetComponent<Collider>() && ignoreCollision.GetComponent<Collider>().enabled)
			{
				Physics.IgnoreCollision(rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
			}



			// 2nd rocket
			ConstantForce rocket2 = Instantiate(rocketConstant, transform.position, transform.rotation);
			rocket2.transform.localPosition += rocket2.transform.right * 3;
			rocket2.transform.parent = transform;
			rocket2.transform.localRotation = Quaternion.Euler(new Vector3(-75.0f, -5.0f, 0));
			
			// rocket now refers to the second projectile's script, so only that one stays
			// referenced after this call.
			rocket = rocket2.gameObject.GetComponent<RocketScript1>();
			rocket.damage = damage;

			StartCoroutine(Home(target.transform, rocket2.transform));

			if (ignoreCollision.GetComponent<Collider>() && ignoreCollision.GetComponent<Collider>().enabled)
			{
				Physics.IgnoreCollision(rocket2.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
			}
		}
	}

	/// <summary>
	/// Steers rocket toward target each frame until either object is destroyed, since a destroyed
	/// Unity object tests false. Turning stops once local yaw has moved 150 degrees or more from
	/// its starting value, after which the rocket flies straight. Movement is rocketSpeed/10 per
	/// second along its own forward axis, which is 100 units per second at the default speed.
	/// </summary>
	private IEnumerator Home(Transform target, Transform rocket)
	{
		float initial = rocket.localEulerAngles.y;
		float angularSpeed = 0;
		
		while (target && rocket)
		{
			if (Mathf.Abs(Mathf.DeltaAngle(initial, rocket.localEulerAngles.y)) < 150)
			{
				Quaternion targetRotation = Quaternion.LookRotation((target.position - rocket.position).normalized);
				
				// The Slerp factor is deltaTime*15, so at 60 frames per second each step covers a
				// quarter of the remaining turn.
				rocket.rotation = Quaternion.Slerp(rocket.rotation, targetRotation, Time.deltaTime * 15);

			}
			
			// Speed is read every frame, so a fireBullets call in between drops homing rockets to
			// 2 units per second.
			rocket.transform.Translate(Vector3.forward * rocketSpeed/10 * Time.deltaTime, Space.Self);
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Launches one unguided rocket. The launcher's forward axis, scaled by rocketSpeed, is
	/// converted to world space and applied as a fixed world force, so the rocket keeps that
	/// heading. Unlike fire(target), damage is not doubled, and IgnoreCollision runs without
	/// checking for a collider.
	/// </summary>
	public void fire(Transform player)
	{
		GameObject smokeClone = Instantiate(smoke, transform.position, transform.rotation);
		smokeClone.transform.parent = gameObject.transform;

		rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
		Vector3 tmpRocketSpeed =  new Vector3(0,0,rocketSpeed);
		tmpRocketSpeed = transform.TransformDirection(tmpRocketSpeed);
		rocketPrefab.force = tmpRocketSpeed;
		
		rocket = rocketPrefab.gameObject.GetComponent<RocketScript1>();
		rocket.damage = damage;

		Physics.IgnoreCollision(rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
	}
	
	public void fireBullets()
	{
		// Setting the shared field also changes later fire and Home speeds, not just this bullet.
		rocketSpeed = 20f;
		rocketPrefab = Instantiate(rocketConstant, transform.position, transform.rotation);
		rocketPrefab.relativeForce = new Vector3(0, 0 , rocketSpeed);

		// no more fancy transforms in the world , just plain old sine cosine angles work as well :D
		float inRads = transform.rotation.eulerAngles.y*3.14f/(180);
		float vectorX = Mathf.Sin(inRads);
		float vectorZ = Mathf.Cos(inRads);
		// Velocity uses only yaw, so the launcher's pitch and roll are ignored and the shot starts
		// level.
		rocketPrefab.GetComponent<Rigidbody>().velocity = new Vector3(vectorX*rocketSpeed, 0.0f, vectorZ*rocketSpeed);

		rocket = rocketPrefab.gameObject.GetComponent<RocketScript1>();
		rocket.damage = damage;
		
		Physics.IgnoreCollision(rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
	}
}
