using UnityEngine;
using System.Collections;

/// <summary>
/// On the stun gun's explosion: player tanks within radius stop for freezTime seconds.
/// </summary>
public class StunGunFreezScript : MonoBehaviour {
	public float freezTime;
	public float radius = 5f;

	void OnEnable () {
		foreach (Collider hit in Physics.OverlapSphere (transform.position, radius)) {
			UTB_TankController tank = hit.GetComponentInParent<UTB_TankController> ();
			if (tank != null && tank.CompareTag ("PlayerTank")) {
				tank.StartCoroutine (Freez (tank));
			}
		}
	}

	IEnumerator Freez (UTB_TankController tank) {
		tank.setIdle ();
		yield return new WaitForSeconds (freezTime);
		tank.ResumeMovement ();
	}
}
