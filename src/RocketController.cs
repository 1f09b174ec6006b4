/*
 * Launcher that instantiates rocket projectiles at its own transform, gives them motion and
 * damage, and excludes collisions with one shooter object. It works like GunController but fixes
 * the launch speed at 100 in Start and applies no downward force. fire() uses a level start
 * velocity from yaw plus a forward local force, and fire(Transform) uses a world-space forward
 * force only. fireBullets works like fire() at speed 20 and spawns no muzzle smoke.
 */
using UnityEngine;

public class RocketController : MonoBehaviour
{
		public GameObject smoke;
		public ConstantForce rocketConstant;
		public GameObject ignoreCollision;
		public float rocketSpeed;
		public float damage = 0.0F;
		public float ammoCount;
		ConstantForce rocketPrefab;
	
		RocketScript rocket;
		public bool OverrideDamage = false;
	
		void Start ()
		{
			// Overrides whatever speed was set in the inspector, so rockets launch at 100 unless
			// the field is changed after Start.
			rocketSpeed = 100.0f;
		}

		public void fire ()
		{
				GameObject smokingRocket = Instantiate (smoke, transform.position, transform.rotation);
				smokingRocket.transform.parent = gameObject.transform;
		
				rocketPrefab = Instantiate (rocketConstant, transform.position, transform.rotation);
				rocketPrefab.relativeForce = new Vector3 (0.0f, 0.0f, rocketSpeed);
		
				// Converts yaw from degrees to radians using 3.14. For example, yaw 0 gives v 0
				// and h 1, so the rocket starts along world +Z at 100.
				float v = Mathf.Sin (transform.rotation.eulerAngles.y * 3.14f / 180);
				float h = Mathf.Cos (transform.rotation.eulerAngles.y * 3.14f / 180);
		
				rocketPrefab.GetComponent<Rigidbody>().velocity = new Vector3 (v * rocketSpeed, 0, h * rocketSpeed);
		
				rocket = rocketPrefab.gameObject.GetComponent<RocketScript> ();
				rocket.damage = damage;
		
		// Only an existing, enabled collider on ignoreCollision is excluded.
		if (ignoreCollision.GetComponent<Collider>() && ignoreCollision.GetComponent<Collider>().enabled)
					Physics.IgnoreCollision (rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
		}
	
		public void fire (Transform player)
		{
				GameObject smokingRocket = Instantiate (smoke, transform.position, transform.rotation);
				smokingRocket.transform.parent = gameObject.transform;
		
				rocketPrefab = Instantiate (rocketConstant, transform.position, transform.rotation);
		
				Vector3 sp = new Vector3 (0, 0, rocketSpeed);
				sp = gameObject.transform.TransformDirection (sp);
		
				// The force is applied in world space along the launcher's forward direction. No
				// start velocity is given, so the rocket builds speed from rest.
				rocketPrefab.force = sp;
		
				rocket = rocketPrefab.gameObject.GetComponent<RocketScript> ();
				rocket.damage = damage;
	
				Physics.IgnoreCollision (rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
		}
	
		public void fireBullets ()
		{
				// Bullets fly at 20; the rockets' speed of a later fire() stays as it was.
				float rocketSpeed = 20.0f;
				rocketPrefab = Instantiate (rocketConstant, transform.position, transform.rotation);
				rocketPrefab.relativeForce = new Vector3 (0.0f, 0.0f, rocketSpeed);
		
				float v = Mathf.Sin (transform.rotation.eulerAngles.y * 3.14f / 180);
				float h = Mathf.Cos (transform.rotation.eulerAngles.y * 3.14f / 180);
		
				rocketPrefab.GetComponent<Rigidbody>().velocity = new Vector3 (v * rocketSpeed, 0, h * rocketSpeed);
		
				rocket = rocketPrefab.gameObject.GetComponent<RocketScript> ();
				rocket.damage = damage;
		
				// ignoreCollision must carry a Collider here, since it is used without a check.
				Physics.IgnoreCollision (rocketPrefab.GetComponent<Collider>(), ignoreCollision.GetComponent<Collider>());
		}
}
