using UnityEngine;

/// <summary>
/// Controller of a mission scene: places the player's equipped tank, opens the briefing, keeps the
/// mission HUD's enemy count and ends the mission with its rewards.
/// </summary>
public class UTB_MissionsController : MonoBehaviour {
	public int Mission_No = 1;
	public Transform PlayerSpawnPoint;
	public UTB_MissionHud missionHud;
	public UTB_MissionBeginDialog MissionBeginDialog;
	public Tank3DLevelController levelController;
	// As the mission picker shows them: 1000 cash and 200 XP per mission number.
	public int CashPerMission = 1000;
	public int XpPerMission = 200;
	public float ResultDelay = 2f;

	private UTB_TankController playerTank;
	private bool isMissionOver;

	// The tank is placed in Awake, so the level controller finds it when it counts the scene.
	void Awake ()
	{
		UTB_BattleBaseController.IS_BATTLE_START = false;
		Constants.currentCash = 0;
		Constants.currentCoin = 0;
		GameObject tank = UTB_PlacementManager.GetInstance().DeployPlayerMissionTank(GetEquipedTank(), PlayerSpawnPoint.position);
		playerTank = tank.GetComponent<UTB_TankController>();
		playerTank.setIdle();
		playerTank.EnableTouchCameraController(false);
	}

	void Start ()
	{
		MissionBeginDialog.OpenDialog(this);
	}

	void Update ()
	{
		if (UTB_BattleBaseController.IS_BATTLE_START && !isMissionOver)
		{
			missionHud.UpdateRemainingEnemies(levelController.RemainingEnemies());
		}
	}

	UTB_ItemInfoBO GetEquipedTank()
	{
		int tankId = UTB_PlayerController.getPlayerInfo().player_equiped_tank_id;
		UTB_ItemInfoBO equiped = null;
		foreach (UTB_ItemInfoBO info in UTB_PlayerController.GetUserWHTanksList())
		{
			// No equipped tank (id 0) takes the first one, as the mission picker shows tank 1.
			if (equiped == null || info.item_id == tankId)
			{
				equiped = info;
			}
		}
		return equiped;
	}

	public UTB_TankController GetPlayerTank()
	{
		return playerTank;
	}

	public void UpdatePlayerTankOnMissionStart()
	{
		playerTank.ResumeMovement();
		playerTank.EnableTouchCameraController(true);
		missionHud.OnStartMission();
		missionHud.SetTankInfoInUI(playerTank);
	}

	// The end button: a mission left with enemies still standing is lost.
	public void EndBattle()
	{
		FinishMission(levelController.RemainingEnemies() <= 0);
	}

	public void FinishMission(bool won)
	{
		if (isMissionOver)
		{
			return;
		}
		isMissionOver = true;
		UTB_BattleBaseController.IS_BATTLE_START = false;
		playerTank.setIdle();
		playerTank.EnableTouchCameraController(false);
		// Kills pay their reward win or lose; a win adds the mission's own.
		int cash = Constants.currentCash + (won ? Mission_No * CashPerMission : 0);
		int xp = won ? Mission_No * XpPerMission : 0;
		missionHud.UpdateRemainingEnemies(levelController.RemainingEnemies());
		missionHud.ShowMissionResultDialog(cash, xp, won, ResultDelay, Mission_No);
	}
}
