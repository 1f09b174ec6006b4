using UnityEngine;

/// <summary>
/// Idle spin of a tower turret; the tower AI turns it off while it aims at a tank.
/// </summary>
public class Rotate : MonoBehaviour {
	public float Speed = 20f;

	void Update () {
		transform.Rotate (0, Speed * Time.deltaTime, 0);
	}
}
