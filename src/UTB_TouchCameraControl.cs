using UnityEngine;

/// <summary>
/// On the player tank: turns the tank's camera toward a tutorial target, so the player sees where to turn
/// the turret: 1 the first enemy tank, 2 the next target (second tank in the mission, enemy cannon in battle).
/// </summary>
public class UTB_TouchCameraControl : MonoBehaviour {
	public float RotateTime = 1f;

	public void CallRotateCannon(int targetNo)
	{
		Transform target = GetTarget(targetNo);
		Transform pivot = GetComponent<UTB_TankController>().TargetCamera;
		if (target == null || pivot == null)
		{
			return;
		}
		Vector3 look = Quaternion.LookRotation(target.position - pivot.position).eulerAngles;
		LeanTween.rotate(pivot.gameObject, new Vector3(pivot.eulerAngles.x, look.y, pivot.eulerAngles.z), RotateTime);
	}

	Transform GetTarget(int targetNo)
	{
		UTB_GamePlayTutorial tutorial = FindObjectOfType<UTB_GamePlayTutorial>();
		if (tutorial != null)
		{
			return targetNo == 1 ? tutorial.Tank1 : tutorial.Tank2;
		}
		GameObject target = GameObject.FindGameObjectWithTag(targetNo == 1 ? UTB_Constants.TAGS.BATTLE_ENEMY_TANK : UTB_Constants.TAGS.UNIT);
		return target != null ? target.transform : null;
	}
}
