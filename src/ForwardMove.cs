using UnityEngine;

/// <summary>
/// Thrust of a rocket-pod projectile: flies forward and steers toward its target.
/// </summary>
public class ForwardMove : MonoBehaviour {
	public Vector3 target;
	public float TurnSpeed = 2f;
	private int thrust;

	public void setThrust (int value) {
		thrust = value;
	}

	void Update () {
		if (target != transform.position) {
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target - transform.position), TurnSpeed * Time.deltaTime);
		}
		transform.position += transform.forward * thrust * Time.deltaTime;
	}
}
