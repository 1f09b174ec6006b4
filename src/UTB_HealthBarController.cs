/*
 * Periodically turns this object to face the player's tank, which it finds through a battle
 * controller or a missions controller that is located in the scene and cached.
 */
using UnityEngine;
using System.Collections;

public class UTB_HealthBarController : MonoBehaviour {

	UTB_BattleBaseController battleController;
	UTB_MissionsController missionController;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine( UpdateHealthBar() );
	}

	IEnumerator UpdateHealthBar()
	{
		while (true) 
		{
			MoveHealthBarTowardPlayer();

			// Pauses a random 1.2 to 3 seconds between re-aims, and each rotate tween lasts 1
			// second.
			yield return new WaitForSeconds(Random.Range(1.2f, 3f));
		}
	}

	public void MoveHealthBarTowardPlayer()
	{
		if (GetController() != null && GetPlayerTank() != null)
		{
			Quaternion delta = Quaternion.LookRotation(GetPlayerTank().transform.position - transform.position);
			LeanTween.rotate(gameObject, delta.eulerAngles, 1f).setEase(LeanTweenType.linear).setOnComplete((object obj) => {});
		}
		// This check is independent of the one above, so when both controllers and tanks exist,
		// two rotate tweens start on the same object.
		if (GetMissionController() != null && GetPlayerTankInMission() != null)
		{
			Quaternion delta = Quaternion.LookRotation(GetPlayerTankInMission().transform.position - transform.position);
			LeanTween.rotate(gameObject, delta.eulerAngles, 1f).setEase(LeanTweenType.linear).setOnComplete((object obj) => {});
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	UTB_TankController GetPlayerTank()
	{
		return GetController().GetPlayerControlledTank();
	}

	UTB_TankController GetPlayerTankInMission()
	{
		return GetMissionController().GetPlayerTank();
	}

	UTB_BattleBaseController GetController()
	{
		// FindObjectOfType scans the scene, so the result is cached; while none is found, the
		// search repeats on every call.
		if (battleController == null)
			battleController = GameObject.FindObjectOfType<UTB_BattleBaseController>();

		return battleController;
	}

	UTB_MissionsController GetMissionController()
	{
		if(missionController == null)
		{
			missionController = GameObject.FindObjectOfType<UTB_MissionsController>();
		}
		
		return missionController;
	}
}
