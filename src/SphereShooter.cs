using UnityEngine;

/// <summary>
/// Escape, which is the Android back key, quits the app.
/// </summary>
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

	/// <summary>
	/// The projectile ignores collision with the parent's collider so it does not hit the shooter
	/// as it spawns.
	/// </summary>
	void TapDetected(Vector3 point)
	{
		GameObject gameObject = (Instantiate(prefab, transform.position, transform.rotation) as GameObject);
		Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), this.transform.parent.GetComponent<Collider>());
		gameObject.transform.LookAt (lookAtPoint.transform.position);
		gameObject.GetComponent<Rigidbody>().AddForce(gameObject.transform.forward * speed);
	}
}
