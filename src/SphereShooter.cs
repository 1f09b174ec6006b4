/*
 * Quits the app when Escape is released and, on TapDetected, launches a prefab projectile toward
 * lookAtPoint.
 */
using UnityEngine;

public class SphereShooter : MonoBehaviour {

	public GameObject prefab;
	public float speed;
	public GameObject lookAtPoint;

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void TapDetected(Vector3 point)
	{
		GameObject projectile = Instantiate(prefab, transform.position, transform.rotation);
		// Stops the projectile from colliding with the parent that fires it; both need a Collider,
		// and the prefab also needs a Rigidbody.
		Physics.IgnoreCollision(projectile.GetComponent<Collider>(), this.transform.parent.GetComponent<Collider>());
		projectile.transform.LookAt (lookAtPoint.transform.position);
		projectile.GetComponent<Rigidbody>().AddForce(projectile.transform.forward * speed);
	}
}
