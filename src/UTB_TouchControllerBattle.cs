using UnityEngine;

/// <summary>
/// Touches in the battle's top view before the fight: a tap on the ground deploys the tank picked in
/// the HUD, and the tank just placed follows the finger over the ground.
/// </summary>
public class UTB_TouchControllerBattle : MonoBehaviour {
	private Transform toDrag;

	public void setTodrag (Transform tank) {
		toDrag = tank;
	}

	void Update () {
		UTB_BattleHud hud = UTB_BattleBaseController.getBattleHud ();
		if (Input.GetMouseButtonDown (0) && hud.SelectedTankInfo != null) {
			hud.InstantiatePrefab (hud.SelectedTankInfo, UTB_Constants.TempListItem);
			hud.SelectedTankInfo = null;
		}
		if (toDrag == null || !Input.GetMouseButton (0)) {
			return;
		}
		RaycastHit hit;
		Ray ray = UTB_BattleBaseController.getBattleCameraController ().GetActiceCam ().ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (ray, out hit) && hit.collider.tag == "plane") {
			toDrag.position = new Vector3 (hit.point.x, toDrag.position.y, hit.point.z);
		}
	}
}
