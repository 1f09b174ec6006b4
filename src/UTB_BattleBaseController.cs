/*
 * Runs the attack scene. Start builds the opponent's base from static data set before the scene
 * loads, counts enemy units, prepares the battle HUD and starts the battle a second later, waking
 * the opponent units. DeployTank keeps a tank list and an item list index-aligned, and entry 0 is
 * the tank under player control. The CheckFor methods count losses on each side and call
 * AnalyseBattleResult when one side is finished. That method scores the fight, derives cash and
 * medal deltas for both players, sends them to the server and opens the result dialogs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_BattleBaseController : MonoBehaviour {
	#region PUBLIC PROPERTIES
	public GameObject toLookAt;
	#endregion

	#region PRIVATE PROPERTIES
	/// <summary>
	/// Static caches survive scene reloads; Unity's null check treats a destroyed scene object as
	/// null, so the getters look it up again in a new scene.
	/// </summary>
	private static UTB_PlacementManager PlacementManager = null;
	private static UTB_BattleCameraController BattleCameraController;
	private UTB_MainHud Hud;
	private static UTB_BattleHud BattleHud;

	/// <summary>
	/// Opponent and battle data come from the static setters before this scene starts; Start and
	/// the scoring code read them without null checks.
	/// </summary>
	private static UTB_PlayerInfoBO OpponentPlayerInfo;
	private static UTB_OpponentHQInfoBO OpponentHQInfo;

	private static UTB_BattleInfo BattleInfo;
	private static List<UTB_ItemInfoBO> UserBattleUnits;

	/// <summary>
	/// PLAYER_PLACED_TANKS counts AddTankToBattleByUser calls and PLAYER_DESTORYED_TANKS counts
	/// CheckForAllUserItemDestroyed calls; the battle ends when the two become equal.
	/// </summary>
	private int PLAYER_PLACED_TANKS = 0;
	/// <summary>
	/// Index-aligned with PlayerDeployedItems: entry i of each describes the same tank, and entry 0
	/// is the tank the player controls.
	/// </summary>
	private List<UTB_TankController> PlayerDeployedTanks = new List<UTB_TankController> ();
	private List<UTB_ItemInfoBO> PlayerDeployedItems = new List<UTB_ItemInfoBO> ();
	private int PLAYER_DESTORYED_TANKS = 0;

	#endregion
	public static bool IS_BATTLE_START = false;
	/// <summary>
	/// Set in Start from the opponent HQ's units_on_map count; DESTROYED_OPPO_ITEM_COUNT grows by
	/// one for each CheckForAllBaseItemDestroyed(true).
	/// </summary>
	public int TOTAL_OPPO_ITEM_COUNT = 0;
	public int DESTROYED_OPPO_ITEM_COUNT = 0;
	public GameObject[] OppoTanksPrefebRef;
	public GameObject[] OppoTanksHealthBarSliders;

	/// <summary>
	/// Five spawn offsets, the centre and 35 units along each horizontal axis, so GetDeployPosition
	/// accepts indexes 0 to 4 only.
	/// </summary>
	private Vector3[] DeployPositions = new Vector3[]{
		new Vector3(0f, 0f, 0f),
		new Vector3(0f, 0f, -35f),		
		new Vector3(35f, 0f, 0),
		new Vector3(-35f, 0f, 0),
		new Vector3(0, 0f, 35)
	};

	#region UNITY BEHAVIOUR METHODS

	// Use this for initialization
	private void Start () {
		UTB_LoginManager.IsGooglePopupInFront = true;
		UTB_QualitySettingManager.SetShadowsDistance (0);
		
		getPlacementManager ().LoadAndDisplayTargetPlayerBase (getOpponentHQInfo ());
		// The unit total is taken here, before any destruction is counted, since
		// CheckForAllBaseItemDestroyed compares against it.
		TOTAL_OPPO_ITEM_COUNT = getOpponentHQInfo ().units_on_map.Count;
		getBattleHud ().UpdateBattleHudFirstTime ();
		UTB_GAController.DesignEvent ("EnemyBase:EnemyBase");
		// StartBattle runs one second later through Invoke by method name.
		Invoke ("StartBattle",1f);
	}

	public void StartBattle(){
		// IS_BATTLE_START is static, so it is shared by every instance and keeps its value across
		// scene loads.
		IS_BATTLE_START = true;
		ActivateOpponents(true);
		// The joystick shows only now, so control is handed to the chosen tank again.
		if (GetPlayerControlledTank () != null) {
			GetPlayerControlledTank ().SetPlayerControlledTank (true);
		}
		UTB_QualitySettingManager.SetShadowsDistance (0);
		if (UTB_Constants.Tutorial_Num <= 3) {
		}
		UTB_GAController.DesignEvent ("EnemyBase:SelectTank:DeployTank:StartBattle");
		UTB_GAController.DesignEvent ("EnemyBase:StartBattle");
	}

	private void ActivateOpponents(bool enable)
	{
		// FindObjectsOfType returns an empty array when nothing matches, so no opponent is touched
		// then.
		UTB_OpponentItemController[] opponentItems = FindObjectsOfType<UTB_OpponentItemController> ();
		if (opponentItems != null && opponentItems.Length > 0) {
			foreach (UTB_OpponentItemController item in opponentItems) {
				item.EnableActiveBehaviour(enable);
			}
		}
	}

	public void DeployTank(UTB_ItemInfoBO item, Vector3 pos){
		// The item is added before the tank so both lists grow together; the item's stored health
		// is copied onto the spawned tank after it joins the battle.
		PlayerDeployedItems.Add (item);
		UTB_TankController tank = getPlacementManager ().DeployPlayerBattleTank (item, pos).GetComponent<UTB_TankController> ();
		AddTankToBattleByUser (tank);
		tank.GetComponent<HealthController> ().health = item.current_health;
	}

	/// <summary>
	/// TankNo is 1-based; the chosen tank moves to the front of the list, which the HUD's icons follow.
	/// </summary>
	public void ChangePlayerControlledTank(int TankNo)
	{
		// Example: TankNo 3 swaps entries 2 and 0 in both lists, then only the new entry 0 gets
		// control. A TankNo below 1 or above the deployed count throws.
		SwapTankInList (TankNo - 1, 0);
		for (int i = 0; i < PlayerDeployedTanks.Count; i++) {
			PlayerDeployedTanks [i].SetPlayerControlledTank (i == 0);
		}
	}

	private void SwapTankInList(int indexSelected, int indexZero){
		UTB_TankController tank = PlayerDeployedTanks [indexSelected];
		PlayerDeployedTanks [indexSelected] = PlayerDeployedTanks [indexZero];
		PlayerDeployedTanks [indexZero] = tank;
		UTB_ItemInfoBO item = PlayerDeployedItems [indexSelected];
		PlayerDeployedItems [indexSelected] = PlayerDeployedItems [indexZero];
		PlayerDeployedItems [indexZero] = item;
	}

	public void UpdateTankHealthOnAttack(int id, float remainingHealth){
	}

	public void CheckForAllBaseItemDestroyed(bool isItemCheck)
	{
		// With isItemCheck false, the end condition is checked again without counting a unit.
		if (isItemCheck) {
			DESTROYED_OPPO_ITEM_COUNT++;
		}

		bool IsHqDestryed = false;
		UTB_OpponentHQController hq = FindObjectOfType<UTB_OpponentHQController> ();
		if (hq != null && hq.GetHQInfo().current_health <= 0) {
			IsHqDestryed = true;
		}
		// The fight ends only when the HQ is gone or at zero health and the destroyed count equals
		// the starting unit count exactly, e.g. 6 of 6.
		if (hq == null || IsHqDestryed) {			
			if(TOTAL_OPPO_ITEM_COUNT == DESTROYED_OPPO_ITEM_COUNT)
			{
				AnalyseBattleResult ();
			}
		}	
	}

	public void CheckForAllUserItemDestroyed()
	{
		PLAYER_DESTORYED_TANKS++;
		// Exact equality: with 3 placed tanks, the third destroyed-tank report ends the battle.
		if(PLAYER_DESTORYED_TANKS == PLAYER_PLACED_TANKS)
		{
			AnalyseBattleResult();
		}
	}

	public int GetRemainingEnemies()
	{
		return TOTAL_OPPO_ITEM_COUNT - DESTROYED_OPPO_ITEM_COUNT;
	}

	/// <summary>
	/// Scores the fight from what is left in the scene. battleWon ends as 0 when neither the HQ nor
	/// half the units fell, and 1 when the HQ fell with fewer than half the units. It is 4 when at
	/// least half the units fell and 5 when the HQ, all tanks and all towers fell; any nonzero
	/// value counts as a win.
	/// </summary>
	public void AnalyseBattleResult()
	{
		// TOTAL REWARD - 100; HQ DES - 50% , TANKS DEST - 30% , TOWERS DEST - 20%
		// Check Player or Oppo won
		int battleWon = 0;
		int battleResult = 0;
		// Cash Delta Of Player or Oppo
		UTB_PlayerResultInfoBO pResInfo = null;
		int PlayerPercentage = 0;
		List<UTB_ItemInfoBO> UsrBattleUnits = new List<UTB_ItemInfoBO>();

		UTB_OpponentResultInfoBO oResInfo = null;
		int OppoPercentage = 0;
		List<UTB_OpponentItemInfoBO> oppoOnMapUnits = new List<UTB_OpponentItemInfoBO>();


		bool IsHQDes = false;
		bool IsAllTanksDes = false;
		bool IsAllTowersDes = false;

		// Only player tanks still tagged in the scene and listed in PlayerDeployedTanks get their
		// health written back and are reported; each reported entry is the same object held in
		// PlayerDeployedItems.
		GameObject[] playerTanks = GameObject.FindGameObjectsWithTag ("PlayerTank");		
		if (playerTanks != null && playerTanks.Length > 0)
		{
			foreach (GameObject tankGo in playerTanks) {
				int index = PlayerDeployedTanks.IndexOf (tankGo.GetComponent<UTB_TankController> ());
				if (index >= 0) {
					PlayerDeployedItems [index].current_health = tankGo.GetComponent<HealthController> ().health;
					UsrBattleUnits.Add (PlayerDeployedItems [index]);
				}
			}
		}

		// Check HQ Destroy to determine winner or Losser
		UTB_OpponentHQController hq = FindObjectOfType<UTB_OpponentHQController> ();
		if(hq != null && hq.GetHQInfo().current_health <= 0)
		{
			battleWon = 1;	
			// The HQ's 50 is added once below, after the unit shares.
			IsHQDes = true;
		}
		
		// Check for Opponent Placed Items Size and Destroyed Size
		UTB_OpponentItemController[] opponentItems = FindObjectsOfType<UTB_OpponentItemController> ();
		int onMapTankSize = 0;
		int onMapTowerSize = 0;
		int desTankSize = 0;
		int desTowerSize = 0;
		// Enemy tanks are counted by tag and towers by item type among the opponent items; a unit
		// counts as destroyed at health 0 or below.
		GameObject[] eTanksList = GameObject.FindGameObjectsWithTag ("EnemyTank");
		if (eTanksList != null && eTanksList.Length > 0)
		{
			foreach (GameObject tankGo in eTanksList) {
				onMapTankSize++;
				if(tankGo.GetComponent<HealthController>().health <= 0)
				{
					desTankSize++;
				}
			}
		}
		
		// Create Oppo Items List
		if (opponentItems != null && opponentItems.Length > 0)
		{
			foreach (UTB_OpponentItemController item in opponentItems) {
				oppoOnMapUnits.Add(item.GetItemInfo());

				if(item.GetItemInfo().item_type == (int)UTB_Constants.ITEM_TYPE.TOWER)
				{
					onMapTowerSize++;
					if(item.GetItemInfo().current_health <= 0)
					{
						desTowerSize++;
					}
				}
			}
		}

		// Score Calculation
		/*
		 * 1. Against tanks if all destroyed - 30%
		 * 2. Against towers all destoryed - 20%
		 */
		if (onMapTankSize > 0) {
			if(onMapTankSize == desTankSize)
			{
				PlayerPercentage = 30;
				IsAllTanksDes = true;
			}
		}
		if (onMapTowerSize > 0) {
			if(onMapTowerSize == desTowerSize)
			{
				PlayerPercentage += 20;
				IsAllTowersDes = true;
			}
		}

		if(desTankSize + desTowerSize > 0)
		{
			// The half test uses integer division and replaces the earlier shares. Example: with 2
			// tanks and 3 towers, losing both tanks and 1 tower first gives 30, then 3 >= 5/2 = 2
			// sets 25.
			if(desTankSize + desTowerSize >= (onMapTankSize + onMapTowerSize)/2)
			{
				battleWon = 4;	
				PlayerPercentage = 25;
			}
			// All tanks and towers down sets 50 before the HQ bonus; if the HQ fell too, the 100
			// case below applies.
			if(IsAllTowersDes && IsAllTanksDes)
			{
				battleWon = 4;	
				PlayerPercentage = 50;	
			}
		}
		
		if(IsHQDes)
		{
			PlayerPercentage += 50;
		}
		// Example: the HQ alone gives 0 + 50 = 50 with battleWon 1, while the HQ plus half the
		// units gives 25 + 50 = 75.
		if(IsHQDes && IsAllTanksDes && IsAllTowersDes)
		{
			battleWon = 5;	
			PlayerPercentage = 100;	
		}
		//================ PLAYER ==============
		if (battleWon > 0) {
			battleResult = 1;
		} else {
			battleResult = 0;
		}

		// Player balance info
		UTB_PlayerInfoBO pBalInfo = new UTB_PlayerInfoBO ();
		UTB_PlayerInfoBO oBalInfo = new UTB_PlayerInfoBO ();
		pBalInfo.id = UTB_PlayerController.getPlayerInfo ().id;
		oBalInfo.id = OpponentPlayerInfo.id;

		if (battleWon > 0) {
			pBalInfo.current_cash = (int)GetUserGainGold (onMapTankSize, onMapTowerSize, desTankSize, desTowerSize, IsHQDes);
			oBalInfo.current_cash = -pBalInfo.current_cash;

			pBalInfo.medals = (int)GetUserRewardMedal (onMapTankSize, onMapTowerSize, desTankSize, desTowerSize, IsHQDes, true);
			oBalInfo.medals = -pBalInfo.medals;
		} else {
			oBalInfo.current_cash = (int)GetUserGainGold (onMapTankSize, onMapTowerSize, desTankSize, desTowerSize, IsHQDes);
			oBalInfo.medals = (int)GetUserRewardMedal (onMapTankSize, onMapTowerSize, desTankSize, desTowerSize, IsHQDes, false);

			pBalInfo.medals = -oBalInfo.medals;
		}
		//------------ PLAYER -------/
		pResInfo = GetPlayerResultInfo (pBalInfo, PlayerPercentage, UsrBattleUnits);

		//================= Opponent ===========
		OppoPercentage = 100 - PlayerPercentage;
		if(PlayerPercentage == 50)
		{
			OppoPercentage = 0;
		}
		
		// Collect Opponent Units Health Info
		UTB_OpponentHQInfoBO hqInfo = hq != null ? hq.GetHQInfo() : getOpponentHQInfo();
		hqInfo.units_on_map = oppoOnMapUnits;
		oResInfo = GetOpponentResultInfo (oBalInfo, OppoPercentage, hqInfo);

		UpdateBattleResultData (battleResult, battleWon, pResInfo, oResInfo);
	}

	/// <summary>
	/// Full-kill bonuses only: 30 for all tanks, 20 for all towers, 50 for the HQ. On a loss a score
	/// of 0 also pays the full amount, which goes to the opponent; on a win it pays nothing.
	/// </summary>
	private float GetUserRewardMedal(int total_tanks, int total_tower, int des_tanks, int des_towers, bool is_hq_des, bool is_won)
	{
		float medalReward = 0;
		float totalScore = 0;
		if (total_tanks > 0) {
			if(des_tanks == total_tanks)
			{
				totalScore += 30f;
			}
		}
		
		if (total_tower > 0) {
			if(des_towers == total_tower)
			{
				totalScore += 20f;
			}
		}
		
		if(is_hq_des)
		{
			totalScore += 50f;
		}

		// Example: with 40 available medals, all tanks plus the HQ (80 points) give 40 / 100 * 80
		// = 32.
		if (totalScore == 100) {
			medalReward = (BattleInfo.available_medals);			// 100%
		} else if (totalScore == 0 && !is_won) {
			medalReward = (BattleInfo.available_medals);			// 100% -- Loosing You get reward for Opponent
		} else {
			medalReward = ((BattleInfo.available_medals / 100f) * totalScore);
		}

		return medalReward;
	}

	/// <summary>
	/// Medal cap from the medal gap, with fixed divisor 35 and cap 10. Equal medals give 5, an
	/// opponent 35 medals ahead gives 10 and one 35 behind gives 0; larger gaps go past these
	/// bounds.
	/// </summary>
	private float GetRewardMaxMedal()
	{
		float reward = 0;
		float conquerDivision = 35f;				// This is fixed - No change
		float maxRewardMedal = 10f;					// this is fixed - No change
		float pMedal = UTB_PlayerController.getPlayerInfo().medals;
		float oMedal = getOpponentPlayerInfo().medals;

		reward = (((oMedal - (pMedal - conquerDivision)) * maxRewardMedal)/(2 * conquerDivision));

		return reward;
	}
	
	private float GetUserGainGold(int total_tanks, int total_tower, int des_tanks, int des_towers, bool is_hq_des)
	{
		float gold = 0;
		float totalScore = 0;
		if (total_tanks > 0) {
			if(des_tanks == total_tanks)
			{
				totalScore += 30f;
			}else{
				// A partial kill adds its share, e.g. 1 of 2 tanks gives 15 of the 30 points.
				float scr = (float)des_tanks / total_tanks * 100;
				totalScore += scr / 100 * 30;
			}
		}
		
		if (total_tower > 0) {
			if(des_towers == total_tower)
			{
				totalScore += 20f;
			}else{
				float scr = (float)des_towers / total_tower * 100;
				totalScore += scr / 100 * 20;
			}
		}
		
		if(is_hq_des)
		{
			totalScore += 50f;
		}
		
		// Example: 1 of 2 tanks (15) and 1 of 4 towers (5) without the HQ give 20 points, so 1000
		// available cash pays 200. A kind with no units on the map adds nothing.
		gold = ((BattleInfo.available_cash/100f) * totalScore);
		
		return gold;
	}
	
	/// <summary>
	/// Takes a share of the player's own cash by HQ level: 20% up to level 5, then 2 points less
	/// per level down to 10% at level 10. For example, level 7 with 5000 cash gives 800. Levels
	/// above 10 give 0, and zero or negative cash gives a flat 1000.
	/// </summary>
	private float GetGoldMaxReward()
	{
		float reward = 0;
		float percentage = 0;
		int level = UTB_PlayerController.getHQInfo().current_upgrade_level;
		float pCash = UTB_PlayerController.getPlayerInfo().current_cash;

		if(UTB_PlayerController.getPlayerInfo().current_cash > 0)
		{
			if(level <= 5)
			{
				percentage = 20f;
				reward = ((percentage/100) * pCash);
			}
			else if (level == 6) 
			{
				percentage = 18f;
				reward = (percentage/100) * pCash;
			}
			else if (level == 7) 
			{
				percentage = 16f;
				reward = (percentage/100) * pCash;
			}
			else if (level == 8) 
			{
				percentage = 14f;
				reward = (percentage/100) * pCash;
			}
			else if (level == 9) 
			{
				percentage = 12f;
				reward = (percentage/100) * pCash;
			}
			else if (level == 10)
			{
				percentage = 10f;
				reward = (percentage/100) * pCash;
			}
		}
		else
		{
			reward = 1000;
		}
		
		
		return reward;
	}

	private void UpdateUserHudInfo()
	{
		getHud ().UpdateMenuHudUI (UTB_PlayerController.getPlayerInfo());
	}

	#endregion

	#region PUBLIC HELPER METHODS

	public void UpdateBattleResultData(int battle_result, int success_type, UTB_PlayerResultInfoBO pInfo, UTB_OpponentResultInfoBO oInfo)
	{
		// MedalsLost is set and the result dialogs open right away, without waiting for the
		// server. The reply later overwrites the local cash and medals and passes its info to
		// SetResultLevel.
		Constants.MedalsLost = pInfo.medal_delta;
		UTB_ServerCallsController.BattleResult (this, BattleInfo.battle_id, battle_result, success_type, pInfo, oInfo, (code, message, info) => {
			if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS) {
				UTB_PlayerController.getPlayerInfo ().current_cash = info.current_cash;
				UTB_PlayerController.getPlayerInfo ().medals = info.medals;
				UTB_PlayerController.SetResultLevel (info);
			}
		});
		// The dialog shows absolute amounts, so a loss displays its deltas as positive numbers;
		// HudScript gets the signed values.
		getBattleHud ().ShowResultDialog (battle_result == 1, Mathf.Abs (pInfo.cash_delta), Mathf.Abs (pInfo.medal_delta), pInfo.achieved_percentage, PlayerDeployedItems);
		FindObjectOfType<HudScript > ().BattleComplete (battle_result == 1 ? true : false, pInfo.cash_delta, pInfo.medal_delta);
	}

	public UTB_PlayerResultInfoBO GetPlayerResultInfo(UTB_PlayerInfoBO _info, int PlayerPercentage, List<UTB_ItemInfoBO> UserBattleUnits)
	{
		UTB_PlayerResultInfoBO playerResInfo = new UTB_PlayerResultInfoBO ();
		playerResInfo.id = _info.id;
		playerResInfo.cash_delta = _info.current_cash;
		playerResInfo.medal_delta = _info.medals;
		playerResInfo.gems_delta = _info.gems;

		playerResInfo.achieved_percentage = PlayerPercentage;
		
		List<UTB_AfterBattleItemInfoBO> itemsInfoLst = new List<UTB_AfterBattleItemInfoBO> ();
		
		UTB_AfterBattleItemInfoBO battleItemInfo;
		for (int i = 0; i < UserBattleUnits.Count; i++) {
			battleItemInfo = new UTB_AfterBattleItemInfoBO();
			battleItemInfo.id = UserBattleUnits[i].item_id;
			battleItemInfo.type_id = UserBattleUnits[i].item_type;
			battleItemInfo.subtype_id = UserBattleUnits[i].item_sub_type;
			
			// Damage is 100 minus the remaining-health percentage, truncated to an int. Anything
			// under 100 sets is_available to 1 on the source item, which is also in
			// PlayerDeployedItems, so the result dialog sees it. At 100, is_destroy follows the
			// item's earlier is_available.
			int itemDmgedPerc = (int)((UserBattleUnits[i].current_health/UserBattleUnits[i].max_health) * 100f);
			itemDmgedPerc = 100 - itemDmgedPerc;
			battleItemInfo.damage_percentage = itemDmgedPerc;

			if(itemDmgedPerc < 100) // marking for repair will directly lead to availability
			{
				UserBattleUnits[i].is_available = 1;
			}
			battleItemInfo.is_destroy = (UserBattleUnits[i].is_available == 1) ? 0 : 1;

			battleItemInfo.recovery_time = UserBattleUnits[i].recovery_time;	
			battleItemInfo.prefeb_id = UserBattleUnits[i].prefeb_id;
			itemsInfoLst.Add(battleItemInfo);
		}
		playerResInfo.after_battle_unit_info = itemsInfoLst;
		return playerResInfo;
	}
	
	public UTB_OpponentResultInfoBO GetOpponentResultInfo(UTB_PlayerInfoBO _info, int OppoPercentage, UTB_OpponentHQInfoBO oppoHQ)
	{
		UTB_OpponentResultInfoBO oppoResInfo = new UTB_OpponentResultInfoBO ();
		oppoResInfo.id = _info.id;
		oppoResInfo.cash_delta = _info.current_cash;
		oppoResInfo.medal_delta = _info.medals;
		// The opponent never gains or loses gems here.
		oppoResInfo.gems_delta = 0;

		oppoResInfo.achieved_percentage = OppoPercentage;
		
		// HQ Info
		UTB_AfterBattleHQInfoBO hqInfo = new UTB_AfterBattleHQInfoBO();
		hqInfo.id = oppoHQ.hq_id;
		// The HQ and then each unit in units_on_map use the same damage rule as player units, and
		// their info objects are updated in place.
		int hqDmgedPerc = (int)((oppoHQ.current_health/oppoHQ.max_health) * 100f);
		hqDmgedPerc = 100 - hqDmgedPerc;
		hqInfo.damage_percentage = hqDmgedPerc;

		if(hqDmgedPerc < 100)
		{
			oppoHQ.is_available = 1;
		}
		hqInfo.is_destroy = (oppoHQ.is_available == 1) ? 0 : 1;
		hqInfo.recovery_time = oppoHQ.recovery_time;
		
		List<UTB_AfterBattleItemInfoBO> itemsInfoLst = new List<UTB_AfterBattleItemInfoBO> ();
		
		UTB_AfterBattleItemInfoBO battleItemInfo;
		for (int i = 0; i < oppoHQ.units_on_map.Count; i++) {
			battleItemInfo = new UTB_AfterBattleItemInfoBO();
			battleItemInfo.id = oppoHQ.units_on_map[i].item_id;
			battleItemInfo.type_id = oppoHQ.units_on_map[i].item_type;
			battleItemInfo.subtype_id = oppoHQ.units_on_map[i].item_sub_type;
			
			int itemDmgedPerc = (int)((oppoHQ.units_on_map[i].current_health/oppoHQ.units_on_map[i].max_health) * 100f);
			itemDmgedPerc = 100 - itemDmgedPerc;
			battleItemInfo.damage_percentage = itemDmgedPerc;
			
			if(itemDmgedPerc < 100) // marking for repair will directly lead to availability
			{
				oppoHQ.units_on_map[i].is_available = 1;
			}
			battleItemInfo.is_destroy = (oppoHQ.units_on_map[i].is_available == 1) ? 0 : 1;

			battleItemInfo.recovery_time = oppoHQ.units_on_map[i].recovery_time;	
			itemsInfoLst.Add(battleItemInfo);
		}
		
		hqInfo.after_battle_unit_info = itemsInfoLst;
		oppoResInfo.after_battle_hq_info = hqInfo;
		return oppoResInfo;
	}

	public UTB_TankController GetPlayerControlledTank()
	{
		UTB_TankController cntrldTank = null;		
		GameObject[] pTanksList = GameObject.FindGameObjectsWithTag ("PlayerTank");
		// The tank the player controls, or null when there is none.
		foreach (GameObject go in pTanksList) {
			// Every tagged tank is checked, so if several report control, the last one found is
			// returned.
			if (go.GetComponent<UTB_TankController>().IsPlayerControlledTank())
				cntrldTank = go.GetComponent<UTB_TankController>();			
		}
		return cntrldTank;
	}
	#endregion

	#region GETTER AND SETTER

	public UTB_MainHud getHud()
	{
		if (Hud == null) 
		{
			Hud = FindObjectOfType<UTB_MainHud>();
		}
		return Hud;
	}

	public static UTB_BattleHud getBattleHud()
	{
		if (BattleHud == null) 
		{
			BattleHud = FindObjectOfType<UTB_BattleHud>();
		}
		return BattleHud;
	}

	public static UTB_PlacementManager getPlacementManager()
	{
		if (PlacementManager == null) 
		{
			PlacementManager = FindObjectOfType<UTB_PlacementManager>();
		}
		return PlacementManager;
	}

	public static UTB_BattleCameraController getBattleCameraController()
	{
		if (BattleCameraController == null) 
		{
			BattleCameraController = FindObjectOfType<UTB_BattleCameraController>();
		}
		return BattleCameraController;
	}

	public static UTB_PlayerInfoBO getOpponentPlayerInfo()
	{
		return OpponentPlayerInfo;
	}

	public static void setOpponentPlayerInfo(UTB_PlayerInfoBO info)
	{
		OpponentPlayerInfo = info;
	}

	public static UTB_OpponentHQInfoBO getOpponentHQInfo()
	{
		return OpponentHQInfo;
	}
	
	public static void setOpponentHQInfo(UTB_OpponentHQInfoBO info)
	{
		OpponentHQInfo = info;
	}

	public static UTB_BattleInfo getBattleInfo()
	{
		return BattleInfo;
	}

	public static void setBattleInfo(UTB_BattleInfo info)
	{
		// During the tutorial (step 3 or earlier), the preparation time becomes 300 and the battle
		// time 3600 on the passed object before it is stored.
		if (UTB_Constants.Tutorial_Num <= 3) {
			info.battle_preparation_time = 300;
			info.battle_time = 3600f;
		}
		BattleInfo = info;
	}

	public static List<UTB_ItemInfoBO> getUserBattleItems()
	{
		return UserBattleUnits;
	}

	public static void setUserBattleItems(List<UTB_ItemInfoBO> info)
	{
		// In the tutorial the first unit gets 100000 max and current health, so the list must hold
		// at least one item then.
		if (UTB_Constants.Tutorial_Num <= 3) {
			info[0].max_health = 100000;
			info[0].current_health = info[0].max_health;
		}
		UserBattleUnits = info;
	}

	public void UpdatePlacedTanksCount()
	{
		PLAYER_PLACED_TANKS++;
	}

	public int GetPlacedTankCount()
	{
		return PLAYER_PLACED_TANKS;
	}

	public void AddTankToBattleByUser(UTB_TankController tank){
		PlayerDeployedTanks.Add (tank);
		UpdatePlacedTanksCount ();
		// Only the first tank added gets control; later ones stay uncontrolled until
		// ChangePlayerControlledTank picks them.
		tank.SetPlayerControlledTank (PlayerDeployedTanks.Count == 1);
	}

	public List<UTB_ItemInfoBO> GetPlayerDeployedItems()
	{
		return PlayerDeployedItems;
	}

	public List<UTB_TankController> GetPlayerDeployedTanks()
	{
		return PlayerDeployedTanks;
	}

	public Vector3 GetDeployPosition(int index)
	{
		return DeployPositions [index]; 
	}

	public void LoadBaseData()
	{
		UTB_SceneManager.OpenScene (UTB_Constants.SceneNames.USERBASE);
	}
	#endregion
}
