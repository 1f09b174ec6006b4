/*
 * Runs the home-base scene. Start shows the player's base from the stored HQ info, starts Google
 * Play sign-in when no email is saved, shows any pending level-up reward, refreshes the menu HUD,
 * fills the warehouse and schedules an optional-update check one second later. The public methods
 * wrap server calls for matchmaking, news, target bases, offers and profile changes. On failure,
 * all but matchmaking show the server message through the HUD dialog controller. Static helpers
 * put a temporary UTB_ItemController on a new GameObject for each buy or upgrade, and scene
 * components are found with FindObjectOfType on first use and then cached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UTB_BaseController : MonoBehaviour {
	#region PRIVATE PROPERTIES

	/// <summary>
	/// Cached scene components stay null until their getter first runs FindObjectOfType. Unity's
	/// null check also treats a destroyed object as null, so a stale cache is looked up again.
	/// </summary>
	private UTB_PlacementManager PlacementManager;
	private UTB_CameraController CameraController;
	private UTB_MainHud Hud;
	/// <summary>
	/// Opponent list shown by GetMatchMakingData; it holds whatever setPlayers last stored and is
	/// null before that.
	/// </summary>
	private List<UTB_PlayerInfoBO> Players;
	private UTB_GameState GameState;

	#endregion

	#region UNITY BEHAVIOUR METHODS


	// Use this for initialization
	private void Start () {
		UTB_LoginManager.IsGooglePopupInFront = false;

		UTB_QualitySettingManager.SetShadowsDistance (400);

		if (getPlacementManager () != null) {
			getPlacementManager().LoadAndDisplayPlayerBase(UTB_PlayerController.getHQInfo());
		}

		GPlusLoginHandling();
		// A pending reward is shown once: the level is raised locally and the reward cleared, so
		// reloading this scene does not open the dialog again.
		if (UTB_PlayerController.LevelUpReward != null) {
			getHud().OpenLevelUpDialog(UTB_PlayerController.LevelUpReward);
			UTB_PlayerController.getPlayerInfo().player_level++;
			UTB_PlayerController.LevelUpReward = null;
		}
		UpdateUserHudInfo();

		// The base HUD is re-enabled only when the previous scene was the battle scene.
		if (UTB_SceneManager.LastScene == "BattleBase") {
			getHud().EnableBaseHud();
		}
		
		if (GetWHController () != null) {
			GetWHController ().Init ();
			GetWHController ().setUserTanks (UTB_PlayerController.GetUserWHTanksList ());
		}

		UTB_GAController.DesignEvent("Splash:MainMenu");
		UTB_GAController.DesignEvent("MainMenu");

		// Invoke finds the method by name, so renaming CheckForOptionalUpdate silently stops the
		// check.
		Invoke ("CheckForOptionalUpdate", 1f);
	}

	#endregion

	#region PRIVATE METHODS

	private void CheckForOptionalUpdate()
	{
		// If GAME_SETTINGS is not loaded (null), the check does nothing; only optional_update_code
		// 1 opens the dialog.
		if (UTB_GameData.GAME_SETTINGS != null && UTB_GameData.GAME_SETTINGS.optional_update_code == 1) {
			getHud().ForceUpdateDialog.OpenDialog();
		}
	}

	public void OpenNameChangeDialogInTutorial()
	{
		Invoke ("OpenNameChange", 2f);
	}

	/// <summary>
	/// Runs two seconds after OpenNameChangeDialogInTutorial and opens the dialog only if the
	/// tutorial is still at step 4 by then.
	/// </summary>
	private void OpenNameChange()
	{
		if (UTB_Constants.Tutorial_Num == 4) {
			getHud().ChangeNameDialog.OpenDialog();
		}
	}

	private void GPlusLoginHandling()
	{
		string email = UTB_PreferneceManager.GetEmailFromPref();
		// A null, empty or whitespace-only saved email counts as no account, which starts Google
		// Play login if the player is not signed in and a UTB_LoginManager exists in the scene.
		if (email != null && email.Trim() != string.Empty && email.Length > 0)
		{

		}else{
			if (!UTB_GPGSManager.isSignedIN() && FindObjectOfType<UTB_LoginManager>() != null)
			{
				FindObjectOfType<UTB_LoginManager>().LoginWithGPlus();
			}
		}
	}

	private void UpdateUserHudInfo()
	{
		getHud().UpdateMenuHudUI(UTB_PlayerController.getPlayerInfo());
	}

	#endregion

	#region PUBLIC HELPER METHODS
	/// <summary>
	/// Each call makes a new GameObject for the controller; unlike the two upgrade helpers below,
	/// no Destroy is issued here.
	/// </summary>
	public static void BuyAndAddItemToInventory(UTB_ItemInfoStoreBO info, System.Action<bool, string> OnBuyResponse)
	{
		UTB_ItemController itemController = new GameObject ().AddComponent<UTB_ItemController> ();
		itemController.OnItemCreatedForInventory(info, OnBuyResponse);
	}


	public static void Upgradetanks(UTB_ItemInfoBO info,System.Action<bool,string,UTB_ItemInfoBO> OnUpgradeItemResponsee)
	{
		UTB_ItemController itemController = new GameObject ().AddComponent<UTB_ItemController> ();
		// The item info is set before the upgrade call, and the helper object is destroyed after
		// the caller's callback returns.
		itemController.SetItemInfo (info);
		itemController.OnTankUpgradeFromWarehouse (false, (success, message, item) => {
			OnUpgradeItemResponsee (success, message, item);
			Destroy (itemController.gameObject);
		});
	}

	// Ends the upgrade of a tank whose timer ran out away from the warehouse; the inventory takes the new level.
	public static void UpgradetanksAfterCall(UTB_ItemInfoBO info)
	{
		UTB_ItemController itemController = new GameObject ().AddComponent<UTB_ItemController> ();
		itemController.SetItemInfo (info);
		itemController.OnTankUpgradeFromWarehouse (true, (success, message, item) => {
			if (success)
				UTB_InventoryManager.UpdateIItemInInventory (item);
			Destroy (itemController.gameObject);
		});
	}

	public void GetMatchMakingData()
	{
		int tutorial_num = 0;
		// The server gets 1 while the tutorial is at step 3 or earlier and 0 afterwards, e.g. step
		// 2 sends 1 and step 5 sends 0.
		if (UTB_Constants.Tutorial_Num <= 3) {
			tutorial_num = 1;
		}

		UTB_ServerCallsController.GetMatches (this, tutorial_num, (code, message) => {
			switch (code) {
			case UTB_ServerConstants.ResponceStatusCodes.SUCCESS:
				List<UTB_PlayerInfoBO> OpponentInfos = getPlayers ();
				UTB_DialogMatchMaking.getUTB_DialogMatchMaking ().OpenDialog (OpponentInfos);
				UTB_DialogMatchMaking.getUTB_DialogMatchMaking ().SetMatchmakingData (OpponentInfos);
				break;
			// No response and failure are both ignored here, so no dialog opens and the player
			// gets no message.
			case UTB_ServerConstants.ResponceStatusCodes.NO_RESPONSE:
				break;
			case UTB_ServerConstants.ResponceStatusCodes.FAILURE:
				break;
			default:
				break;
			}
		});
	}

	public void GetNewsData(){
		UTB_ServerCallsController.GetNews (this, (code, message) => {
			if (code == UTB_ServerConstants.ResponceStatusCodes.FAILURE) {
				getHud ().DialogController.showMsg(message);
			} else if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS) {
				ShowNews ();
			}
		});
	}

	// One "AttackPanel" row per offensive and defensive news and one "MsgPanel" row per message, in place of the last ones.
	private void ShowNews()
	{
		Transform list = getHud ().NewsDialog.transform;
		// Destroy is deferred to the end of the frame, so removing the old rows while iterating
		// the transform is allowed, though they still exist as children this frame.
		foreach (Transform row in list) {
			Destroy (row.gameObject);
		}
		// Rows are appended in order: offensive news with flag true, defensive news with flag
		// false, then plain messages.
		foreach (UTB_NewsBO news in UTB_PlayerController.getOffenseivList ()) {
			NewsRow ("AttackPanel", list).GetComponent<UTB_AttackPanelUI> ().SetPanelInfo (news, true);
		}
		foreach (UTB_NewsBO news in UTB_PlayerController.getDefenseivList ()) {
			NewsRow ("AttackPanel", list).GetComponent<UTB_AttackPanelUI> ().SetPanelInfo (news, false);
		}
		foreach (UTB_NewsMessageBO news in UTB_PlayerController.getMsgsList ()) {
			NewsRow ("MsgPanel", list).GetComponent<UTB_MsgPanelUI> ().SetPanelInfo (news);
		}
		getHud ().NewsDialog.OpenDialog ();
	}

	private GameObject NewsRow(string prefab, Transform list)
	{
		// Prefabs are loaded from a Resources folder by name; SetParent with false keeps the
		// prefab's local layout rather than its world position.
		GameObject row = (GameObject)Instantiate (Resources.Load (prefab, typeof(GameObject)));
		row.transform.SetParent (list, false);
		return row;
	}


	public void GetTargetBaseData(int targetID, bool IsRevenge, int news_id)
	{
		UTB_ServerCallsController.GetTargetBase (this, targetID, IsRevenge, news_id, (code, message) => {
			switch (code) {
			case UTB_ServerConstants.ResponceStatusCodes.SUCCESS:
				// The battle scene opens three seconds after success, through Invoke by method
				// name.
				Invoke("OpeBase", 3f);
				break;
			case UTB_ServerConstants.ResponceStatusCodes.NO_RESPONSE:
				break;
			case UTB_ServerConstants.ResponceStatusCodes.FAILURE:
				getHud ().DialogController.showMsg(message);
				break;
			default:
				break;
			}
		});
	}

	private void OpeBase()
	{
		UTB_SceneManager.OpenScene (UTB_Constants.SceneNames.BATTLE_BASE);
	}

	public void AvailOffer(UTB_GameOfferReqBO req){
		UTB_ServerCallsController.AvailOffer (this, req, (code, message, info) => {
			if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS) {
				// Only what the offer changed is taken, so unsynced local deltas are kept.
				UTB_PlayerController.getPlayerInfo ().current_energy = info.current_energy;
				UTB_PlayerController.getPlayerInfo ().gems = info.gems;
				// The same player object is passed back to setPlayerInfo after its two fields
				// change.
				UTB_PlayerController.setPlayerInfo (UTB_PlayerController.getPlayerInfo ());
			} else if (code == UTB_ServerConstants.ResponceStatusCodes.FAILURE) {
				getHud ().DialogController.showMsg(message);
			}
		});
	}

	public void UpdatePlayerInfo(string name, int is_email_changed, string new_email)
	{
		UTB_ServerCallsController.UpdatePlayerInfo (this, name, is_email_changed, new_email, (code, message, info) => {
			if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS) {
				// Only the name change count is taken from the reply; the name and email are not
				// copied locally here.
				UTB_PlayerController.getPlayerInfo ().name_change_count = info.name_change_count;
			} else if (code == UTB_ServerConstants.ResponceStatusCodes.FAILURE) {
				getHud ().DialogController.showMsg(message);
			}
		});
	}

	#endregion

	#region GETTERS AND SETTERS

	public void setPlayers(List<UTB_PlayerInfoBO> Player)
	{
		Players = Player;
	}

	public List<UTB_PlayerInfoBO> getPlayers()
	{
		return Players;
	}

	public UTB_MainHud getHud()
	{
		if (Hud == null) 
		{
			Hud = FindObjectOfType<UTB_MainHud>();
		}
		return Hud;
	}

	public UTB_PlacementManager getPlacementManager()
	{
		if (PlacementManager == null) 
		{
			PlacementManager = FindObjectOfType<UTB_PlacementManager>();
		}
		return PlacementManager;
	}

	public UTB_CameraController getCameraController()
	{
		if (CameraController == null) 
		{
			CameraController = FindObjectOfType<UTB_CameraController>();
		}
		return CameraController;
	}

	public UTB_GameState getGameState()
	{
		if (GameState == null) 
		{
			GameState = FindObjectOfType<UTB_GameState>();
		}
		return GameState;
	}

	/// <summary>
	/// Not cached: each call searches the scene again and returns null when no warehouse exists,
	/// and Start calls it three times.
	/// </summary>
	public static UTB_WareHousetanks GetWHController(){
		return FindObjectOfType<UTB_WareHousetanks>();
	}
	#endregion
}
