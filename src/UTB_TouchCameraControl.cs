using UnityEngine;

/// <summary>
/// On the player tank: turns its turret and camera toward a tutorial target, 1 the first enemy tank, 2 the
/// next target (second tank in the mission, enemy cannon in battle). The joystick rests during the turn.
/// </summary>
public class UTB_TouchCameraControl : MonoBehaviour {
	public float RotateTime = 1f;

	public void CallRotateCannon(int targetNo)
	{
		Transform target = GetTarget(targetNo);
		UTB_TankController tank = GetComponent<UTB_TankController>();
		if (target == null)
		{
			return;
		}
		Vector3 look = Quaternion.LookRotation(target.position - tank.Turret.transform.position).eulerAngles;
		SingleJoyStickController stick = GetComponent<SingleJoyStickController>();
		bool stickOn = stick != null && stick.enabled;
		if (stickOn)
		{
			stick.enabled = false;
		}
		if (tank.TargetCamera != null)
		{
			LeanTween.rotate(tank.TargetCamera.gameObject, new Vector3(tank.TargetCamera.eulerAngles.x, look.y, tank.TargetCamera.eulerAngles.z), RotateTime);
		}
		LeanTween.rotate(tank.Turret, new Vector3(tank.Turret.transform.eulerAngles.x, look.y, tank.Turret.transform.eulerAngles.z), RotateTime).setOnComplete(() =>
		{
			if (stickOn)
			{
				stick.enabled = true;
			}
		});
	}

	Transform GetTarget(int targetNo)
	{
		UTB_GamePlayTutorial tutorial = FindObjectOfType<UTB_GamePlayTutorial>();
		if (tutorial != null)
		{
			return targetNo == 1 ? tutorial.Tank1 : tutorial.Tank2;
		}
		GameObject target = GameObject.FindGameObjectWithTag(targetNo == 1 ? UTB_Constants.TAGS.ENEMY : UTB_Constants.TAGS.UNIT);
		return target != null ? target.transform : null;
	}
}
