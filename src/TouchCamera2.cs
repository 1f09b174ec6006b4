using UnityEngine;

/// <summary>
/// Top-view camera of the battle: one finger pans it over the ground, two fingers pinch to zoom.
/// </summary>
public class TouchCamera2 : MonoBehaviour {
	public float PanSpeed = 0.05f;
	public float ZoomSpeed = 0.1f;
	public float MinFov = 30f;
	public float MaxFov = 60f;

	void Update () {
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			Vector2 delta = Input.GetTouch (0).deltaPosition;
			transform.position -= new Vector3 (delta.x, 0, delta.y) * PanSpeed;
		} else if (Input.touchCount == 2) {
			Touch first = Input.GetTouch (0);
			Touch second = Input.GetTouch (1);
			float oldDistance = ((first.position - first.deltaPosition) - (second.position - second.deltaPosition)).magnitude;
			float distance = (first.position - second.position).magnitude;
			Camera cam = GetComponent<Camera> ();
			cam.fieldOfView = Mathf.Clamp (cam.fieldOfView - (distance - oldDistance) * ZoomSpeed, MinFov, MaxFov);
		}
	}
}
