using UnityEngine;

/// <summary>
/// The first-mission tutorial as the Tank3D scripts know it: the same steps and halt flags as
/// UTB_GamePlayTutorial, and the aim report of TurretAimScript.
/// </summary>
public class Tank3DGamePlayTutorial : UTB_GamePlayTutorial {

	public void OnTargetAchieved(Transform tank)
	{
		OnEnemyTankDetected(true, tank.gameObject);
	}
}
