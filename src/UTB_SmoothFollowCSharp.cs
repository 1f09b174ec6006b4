using UnityEngine;

/// <summary>
/// Keeps the camera behind and above the target, easing its yaw and height every frame.
/// </summary>
public class UTB_SmoothFollowCSharp : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	// Update is called once per frame
	void LateUpdate ()
	{
		// Early out if we don't have a target
		if (!GetTarget ())
			return;

		// The target is read through GetTarget each frame, so a tank that appears after start is
		// picked up once it is tagged.
		float wantedRotationAngle = GetTarget().eulerAngles.y;
		float wantedHeight = GetTarget().position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = GetTarget().position;
		// Puts the camera distance units behind the eased heading; with distance 10 and heading
		// 90°, it sits 10 units toward -x of the target.
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

		// Always look at the target
		transform.LookAt (GetTarget());
	}

	/// <summary>
	/// Finds the target lazily when none is set, taking the TargetCamera of a player-controlled
	/// PlayerTank; if several qualify, the last one found wins.
	/// </summary>
	public Transform GetTarget(){
		if (target == null) {
			GameObject[] objs = GameObject.FindGameObjectsWithTag ("PlayerTank");
			foreach (GameObject obj in objs) {

				if (obj.GetComponent<UTB_TankController> ().IsPlayerControlledTank ()) {
					this.target = obj.GetComponent<UTB_TankController> ().TargetCamera;
				}
			}
				
		}
		return target;
	}
}
