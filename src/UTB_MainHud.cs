/*
 * Drives the base-scene HUD: it shows the player's name, rank, level, XP, energy, cash, gems and
 * medals, and moves the player between the menu, base and warehouse views. Views are switched
 * through the base controller's camera controller, and some switches show their buttons only when
 * the camera transition reports success. Start caches the player's cash and cap, hooks the
 * server-timeout callbacks and sets tutorial objects from UTB_Constants.Tutorial_Num. OnDestroy
 * swaps those callbacks for no-ops. The back key and the back buttons share one cascade in
 * OnBaseBackPressed, and what it does depends on which HUD is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class UTB_MainHud : MonoBehaviour {
	//canvas containers
	public UTB_DialogController DialogController;
	public UTB_InAppsItemDialog InAppDialog;
	public UTB_StoreDialogue StoreDialog;
	public UTB_GetEnergy EnergyDialog;
	public UTB_LevelUp LevelUpDialog;
	public UTB_Dialog NewsDialog; // holds one row per news
	public UTB_ChangeNameDialog ChangeNameDialog;
	public UTB_ForceUpdateDialog ForceUpdateDialog;
	public UTB_GoldBuyOfferDialog GoldBuyDialog;

	public GameObject backButton;

	/*
	 * HUD Objects
	 */
	public Text player_name;
	public Image player_image;
	public Text rank_title;
	public Image rank_icon;
	public Text level_text;
	public Image xp_bar;
	public Text energy_text;
	public Image energy_bar;
	public Text cash_text;
	public Text max_cash_text;
	public Image cash_bar;
	public Text gems_text;
	public Text medals_text;
	public GameObject light;
	public UTB_ToturialWareHouse toturial;
	public UTB_ToturiaMyBAse baseTutorial;
	public GameObject bMybase;


	public bool Istutorial;
	public GameObject MenuButtonsHud;
	public GameObject BaseButtonsHud;
	public GameObject WHHud;
	public GameObject tutorialObject;
	public GameObject baseButtonDisable;
	public GameObject baseButton;
	public GameObject Mission;
	public UTB_MissionSelectionManager MissionSelection;

	/// <summary>
	/// The cash and cap the HUD last showed. Start seeds them from player info, and UpdateCash
	/// compares each new value against them.
	/// </summary>
	private int PlayerCash;
	private int MaXCASH;
	/// <summary>
	/// Stays false until UpdateCash first gets a cash value equal to PlayerCash. That first call
	/// animates the count up from 0.
	/// </summary>
	private bool isCashEqual = false;
	public AudioSource BGMusic ;
	public GameObject matchButton ;
	public UTB_FadeInout Fade ;
	private int count;
	private int index;

	/// <summary>
	/// Both events start with an empty delegate, so they are never null when invoked.
	/// </summary>
	public static event Action OnPlayPressed = new Action(() => { });
	public static event Action OnLevel1Pressed = new Action(() => { });


	void Start(){
		PlayerCash = UTB_PlayerController.getPlayerInfo ().current_cash;
		MaXCASH = UTB_PlayerController.getPlayerInfo ().max_cash;
		// A call left unanswered 15 s shows the timeout message in the message box; the answer hides it.
		UTB_DataTransmissionController.ShowTimeoutUI = () => DialogController.showMsg (UTB_Strings.Messages.Responce_ServerTimedOut);
		UTB_DataTransmissionController.HideTimeoutUI = () => {
			if (DialogController.MessageText.text == UTB_Strings.Messages.Responce_ServerTimedOut) DialogController.OnMsgOkPressed ();
		};

		if (PreferenceManager.getMusicStatus() && BGMusic != null) {
			BGMusic.Play ();
		}
		 
		// A Tutorial_Num of 0 or less means the tutorial has not started. Step 2 shows the My Base
		// prompt. Step 1 swaps in the disabled base button and shows Mission. Any other step
		// leaves those objects as the scene set them.
		if (UTB_Constants.Tutorial_Num <= 0) {
			UTB_GAController.DesignEvent("TutorialStart");
			tutorialObject.SetActive(true);
			Istutorial = true;
		} else {
			tutorialObject.SetActive(false);
			Istutorial = false;
		}
		if(UTB_Constants.Tutorial_Num == 2){
			bMybase.SetActive(true);
			baseButton.SetActive(true);
		}
		else{
			bMybase.SetActive(false);
			if(UTB_Constants.Tutorial_Num == 1)
			{
				baseButtonDisable.SetActive(true);
				baseButton.SetActive(false);
				Mission.SetActive(true);
			}
		}
		HandleNavigation();
	}

	public void HandleNavigation(){
		// The flag is cleared before the screen opens, so a later Start in the same session does
		// not reopen mission selection.
		if (UTB_Constants.ComeFrom == UTB_Constants.COME_FROM.MissionContinued) {
			UTB_Constants.ComeFrom = UTB_Constants.COME_FROM.None;
			OpenMissionSelectionScreen ();
		}
	}

	void Update(){
		// Beside the garage menu, MainMenu reads the key first and hands it on from its plain start view.
		if ((Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Space)) && FindObjectOfType<MainMenu>() == null) {
			BackHandling();
		}
	}

	void OnDestroy(){
		// Both callbacks are replaced so that a timeout raised after this HUD is gone does not
		// call into its destroyed DialogController.
		UTB_DataTransmissionController.ShowTimeoutUI = UTB_DataTransmissionController.HideTimeoutUI = () => { };
	}

	public void BackHandling(){
		// The back key does nothing until the tutorial step count reaches its maximum. After that
		// it is forwarded only in the USERBASE scene.
		if (UTB_Constants.Tutorial_Num >= UTB_Constants.TUTORIAL_STEPS_MAX_COUNT) {
			OnButtonPressedSound();
			light.SetActive(true);
			if (DialogController != null) {
				if(UTB_Constants.CurrentScene == UTB_Constants.SCENES.USERBASE){
					OnBaseBackPressed();
				}
			}
		}
	}
		
	/*
	 * Method to update complete HUD UI
	 */
	public void UpdateMenuHudUI(UTB_PlayerInfoBO info){ 
		UpdateUserInfo (info.name, info.rank);
		UpdateXPBar (info.current_xp, info.max_xp, info.player_level);
		UpdateEnergyBar (info.current_energy, info.max_energy);
		UpdateCash (info.current_cash,info.max_cash);
		UpdateGems (info.gems);
		UpdateMedal (info.medals);
	}

	public void UpdateUserInfo(string name,  int rank_id){
		player_name.text = name.ToString();
		rank_icon.sprite = UTB_CommonMethods.GetRankImage(rank_id);
		rank_title.text = UTB_CommonMethods.GetRankTitle(rank_id);
		// A rank of 0 keeps its own title but shows the rank 1 icon.
		if(rank_id == 0) {
			rank_icon.sprite = UTB_CommonMethods.GetRankImage(1);
		}
	}


	public void UpdateXPBar (int currentXP, int MaxXP, int level){ 
		// Adding string.Empty converts the level number to text.
		level_text.text = level + string.Empty;
		FillBar(xp_bar, currentXP, MaxXP);
	}

	IEnumerator XpFillBar(Image b, float current , float max){
		float result = current / max;
		if (b != null) {
			while (true) {
				b.fillAmount += 0.5f * Time.deltaTime;
				yield return new WaitForEndOfFrame ();
				if (b.fillAmount >= result) {
					break;
				}
			}
		}
	}

	public void UpdateEnergyBar(float currentEnergy, float maxEnergy){ 
		energy_text.text = currentEnergy.ToString () + " / " + maxEnergy.ToString ();
		// FillBar sets the fill directly with no animation. For example, 30 energy of 40 sets
		// 0.75.
		FillBar(energy_bar,currentEnergy,maxEnergy);
	}


	/// <summary>
	/// Animates the cash text and bar only when the shown value changes. The first matching call
	/// animates from 0. A raised cap with unchanged cash re-animates to the new ratio and stores
	/// the cap; a cash change stores the cap too.
	/// </summary>
	public void UpdateCash(int current_cash, int max_cash){
		// Worked example: PlayerCash is 500, isCashEqual is true, and the call is (800, 1000). The
		// text animates from 500 to 800, the bar moves toward 0.8, and 800 and 1000 are stored.
		// Until the first matching call, calls with other values change only the max label.
		if(current_cash != PlayerCash && isCashEqual){

			if(current_cash > PlayerCash){
				
				UTB_Constants.AnimateText(this,cash_text,PlayerCash,current_cash,1f);
				StartCoroutine(CashFillBar(cash_bar,current_cash,max_cash));
				PlayerCash = current_cash;
			}
			else if(current_cash < PlayerCash){
				UTB_Constants.AnimateText(this,cash_text,PlayerCash,current_cash,1f);
				StartCoroutine(CashFillBar(cash_bar,current_cash,max_cash));
				PlayerCash = current_cash;
			}
			MaXCASH = max_cash;
		}else if(current_cash == PlayerCash && !isCashEqual){
			UTB_Constants.AnimateText(this,cash_text,0, current_cash,1f);
			cash_bar.fillAmount = 0;
			StartCoroutine(CashFillBar(cash_bar,current_cash,max_cash));
			isCashEqual = true;
		}else if(PlayerCash == current_cash && MaXCASH < max_cash) {
			UTB_Constants.AnimateText(this,cash_text,PlayerCash,current_cash,1f);
			StartCoroutine(CashFillBar(cash_bar,current_cash,max_cash));
			PlayerCash = current_cash;
			MaXCASH = max_cash;
		}
		// The max label is refreshed on every call, whichever branch ran.
		max_cash_text.text = "MAX: " + max_cash;
	}

	/// <summary>
	/// Picks a direction by comparing the current fill with current/max, then steps 0.5 per second
	/// each frame until it reaches or passes the target. For example, going from 0.2 to 0.8 takes
	/// about 1.2 s.
	/// </summary>
	private IEnumerator CashFillBar(Image b, float current , float max){
		float result = current / max;
		if (b != null && b.fillAmount > result) {
			if (b != null) {
				while (true) {
					b.fillAmount -= 0.5f * Time.deltaTime;
					yield return new WaitForEndOfFrame ();
					if (b.fillAmount <= result) {
						break;
					}
				}
			}
		}else if (b != null) {
			while (true) {
				b.fillAmount += 0.5f * Time.deltaTime;
				yield return new WaitForEndOfFrame ();
				if (b.fillAmount >= result) {
					break;
				}
			}
		}
	}

	public void AddAndUpdateCash(int cash){
		// Adds to the stored player cash and clamps at the cap. For example, 900 plus 300 with a
		// cap of 1000 stores 1000. UpdateCash then animates from the previous value.
		if ((UTB_PlayerController.getPlayerInfo().current_cash + cash) <= (UTB_PlayerController.getPlayerInfo().max_cash)) {
			UTB_PlayerController.getPlayerInfo ().current_cash += cash;
		} else {
			UTB_PlayerController.getPlayerInfo().current_cash = (UTB_PlayerController.getPlayerInfo().max_cash);
		}
		UpdateCash(UTB_PlayerController.getPlayerInfo().current_cash,UTB_PlayerController.getPlayerInfo().max_cash);
	}


	/// <summary>
	/// The last nonzero gem count shown, used as the start of the next count animation.
	/// </summary>
	private int ValBackUp = 0;
	public void UpdateGems(int gems){
		// A count of 0 is shown by animating from 0 and leaves ValBackUp unchanged. Any other new
		// count animates from ValBackUp and is stored.
		if(gems == 0){
			UTB_Constants.AnimateText(this, gems_text,0, gems,1f);
		}else {
			if(gems != ValBackUp){
			UTB_Constants.AnimateText(this, gems_text,ValBackUp, gems,1f);
			}
			ValBackUp = gems;
		}
	}

	private int ValMedal = 0;
	public void UpdateMedal(int medal){
		// Works like UpdateGems, except that any count of 0 or less takes the path that animates
		// from 0.
		if (medal <= 0) {
			UTB_Constants.AnimateText(this, medals_text,0, medal,1f);
		} else {
			if(medal != ValMedal){
			UTB_Constants.AnimateText(this, medals_text,ValMedal, medal,1f);
			}
			ValMedal = medal;
		}
	}



	private void FillBar(Image b, float current , float max){
		b.fillAmount = current / max;
	}

	public void OnBaseButtonPressed(){
		EnableBaseHud();
	}

	public void OnGetMatchesButtonPressed(){
		OnButtonPressedSound();
		// The button is hidden so a second press cannot request matchmaking data again before it
		// reappears, 0.2 s later.
		matchButton.SetActive(false);
		// Removes the local units still waiting on a yes/no confirmation before the view changes.
		RemoveFloatingItem ();
		UTB_PlayerController.getBaseController().GetMatchMakingData();
		StartCoroutine (waitFOrTIme ());
	}
	IEnumerator waitFOrTIme(){
		yield return new WaitForSeconds (0.2f);
		if (UTB_Constants.Tutorial_Num <= 3) {
			if(baseTutorial.gameObject.activeSelf){
			}
		}
		matchButton.SetActive (true);
	}

	public void OpenStoreDialog(){
		UTB_GAController.DesignEvent("MyBase:Store");
		OnButtonPressedSound();
		if(UTB_Constants.Tutorial_Num == 2)
		{
		}
		if (UTB_Constants.Tutorial_Num == 3) {
		}
		RemoveFloatingItem ();
		StoreDialog.OpenDialog ();
	}



	public void OnInappscreenPressed(){
		UTB_GAController.DesignEvent("TopHud:Resources");
		OnButtonPressedSound();
		if(DialogController != null){
			InAppDialog.OpenDialog( UTB_GameData.INAPP_OFFERS , UTB_GameData.GAME_OFFERS , true );
		}
	}

	public void OnMenuBackPressed() {
		Application.Quit();
	}

	public void OnBaseBackPressed(){
		OnButtonPressedSound();
		light.SetActive (true);
		if(DialogController != null){
			if(UTB_Constants.CurrentScene == UTB_Constants.SCENES.USERBASE) {
					// With the warehouse in front, the player goes back to the base view if the
					// warehouse was opened from the base. Otherwise the warehouse closes and the
					// menu returns.
					if (WHHud.GetComponent<UTB_WareHousetanks> ().IS_IN_FRONT) {

					if(UTB_Constants.ComeFrom == UTB_Constants.COME_FROM.Base)
					{
						UTB_Constants.ComeFrom = UTB_Constants.COME_FROM.None;
						NavigateFromWHToBase();
					}
					else
					{
						WHHud.GetComponent<UTB_WareHousetanks>().OnBackPressed();
						
						EnableMenuHudFromBase();
					}

				}
					else if(MenuButtonsHud.activeSelf){
						// Back pressed from the main menu quits the application.
						Application.Quit();
					}
					else if(BaseButtonsHud.activeSelf){
							RemoveFloatingItem ();

						// Leaving the base syncs data first when there is anything to sync. The
						// menu appears only if the sync succeeds.
						if (UTB_SyncManager.DataSyncable () ) {
							UTB_SyncManager.SyncData(this, onSyncResponse);
						} else {
							EnableMenuHudFromBase();
						}
						
					}
					
				}
				else if(UTB_Constants.CurrentScene == UTB_Constants.SCENES.BATTLE_BASE){
					// From the battle base, back loads the UserBase scene.
					UTB_SceneManager.OpenScene("UserBase");
				}
		}
	}

	private void onSyncResponse(bool status, string m){
		// On a failed sync the base view stays as it is.
		if (status){
			EnableMenuHudFromBase();
		}
	}

	public void OpenWarehouseDialog(GameObject UpgradeTank){
		// Marks the warehouse as entered from the base, so the next back press returns to the base
		// and not to the menu.
		UTB_Constants.ComeFrom = UTB_Constants.COME_FROM.Base;
		light.SetActive (false);
		MenuButtonsHud.SetActive(false);
		BaseButtonsHud.SetActive(false);
		UTB_PlayerController.getBaseController().getCameraController().EnableWHCamera();
		WHHud.GetComponent<UTB_WareHousetanks>().UpgradeTankFromMap(UpgradeTank);
		UTB_GAController.DesignEvent("WH");
	}

	public void OnOptionsPressed() {
		UTB_GAController.DesignEvent("MyBase:Settings");
		OnButtonPressedSound();
	}

	public void OnRateUsPressed() {
	}

	public void AddEnergy(){
		UTB_GAController.DesignEvent("TopHud:EnergyRefill");
		OnButtonPressedSound();
		EnergyDialog.OpenDialog();
	}
	
	public void OnLevelUpPressed(){
	}
	
	public void OpenLevelUpDialog(UTB_RewardInfoBO info){
		LevelUpDialog.OpenDialog(info);
	}

	public void EnableMenuHud(){
		OnButtonPressedSound();
		MenuButtonsHud.SetActive (true);
		BaseButtonsHud.SetActive (false);
		MoveBackWHHud();
		UTB_PlayerController.getBaseController().getCameraController().EnableMenuCamera();
	}

	public void EnableMenuHudFromBase(){
		BaseButtonsHud.SetActive (false);
		MoveBackWHHud();
		// The menu buttons appear only after the camera transition reports success. On failure
		// neither button HUD is left active.
		UTB_PlayerController.getBaseController().getCameraController().EnableBaseToMenuCamera(new Action<bool>((bool success) => {
			if (success) {
				MenuButtonsHud.SetActive (true);
			}
		}));
	}

	public void EnableBaseHud(){
		UTB_GAController.DesignEvent("MyBase");

		// Hides the base-unlock tutorial hand if that tutorial is present in the scene.
		if (FindObjectOfType<UTB_BaseUnlockTutorial> () != null) {
			FindObjectOfType<UTB_BaseUnlockTutorial> ().HideHand ();
		}
		
		OnButtonPressedSound();
		MenuButtonsHud.SetActive(false);
		MoveBackWHHud();
		// Base buttons appear only after a successful camera move. At tutorial step 2 the base
		// tutorial is also shown and the My Base prompt is hidden.
		UTB_PlayerController.getBaseController().getCameraController().EnableMenuToBaseCamera(new Action<bool>((bool success) => {
			if (success) {
				if (UTB_Constants.Tutorial_Num == 2) {
					baseTutorial.gameObject.SetActive (true);
					bMybase.SetActive(false);
				}
				BaseButtonsHud.SetActive(true);
				UTB_PlayerController.getBaseController().OpenNameChangeDialogInTutorial();
			}
		}));
	}

	public void NavigateFromWHToBase(){
		WHHud.GetComponent<UTB_WareHousetanks>().OnBackPressed();
		// Switches the camera directly, with no success callback, and shows the base buttons at
		// once.
		UTB_PlayerController.getBaseController().getCameraController().EnableBaseCamera();

		MenuButtonsHud.SetActive(false);
		BaseButtonsHud.SetActive(true);
	}
	
	public void EnableWHHud(){
		light.SetActive (false);
		MenuButtonsHud.SetActive(false);
		BaseButtonsHud.SetActive(false);
		UTB_PlayerController.getBaseController().getCameraController().EnableWHCamera();

		// Before the tutorial starts, the tutorial guides the player to buy a tank. Otherwise the
		// warehouse also opens its collection.
		if(UTB_Constants.Tutorial_Num <= 0)
		{
			toturial.MoveToBuy();
			WHHud.GetComponent<UTB_WareHousetanks>().InstantiateMarketTanks((int)UTB_Constants.SIDE.GREEN);
		}else {
			WHHud.GetComponent<UTB_WareHousetanks>().InstantiateMarketTanks((int)UTB_Constants.SIDE.GREEN);
			WHHud.GetComponent<UTB_WareHousetanks>().OnCollectionPrssede();
		}
	}
	
	private void MoveBackWHHud() {
		// Only calls the warehouse's back handler when the warehouse is in front. Otherwise
		// nothing happens.
		if (WHHud.GetComponent<UTB_WareHousetanks> ().IS_IN_FRONT) {
			WHHud.GetComponent<UTB_WareHousetanks> ().OnBackPressed ();
		}
	}
	
	public void OnNewsPressed() {
		UTB_GAController.DesignEvent("MyBase:News");
		OnButtonPressedSound();
		UTB_PlayerController.getBaseController().GetNewsData();
	}
	
	public void OnLeaderBoardPressed(){
		UTB_GPGSManager.ShowLeaderboard();
	}

	public void OnAssistantPressed(){
	}

	public void OpenMissionSelectionScreen(){
		OnButtonPressedSound();
		UTB_GAController.DesignEvent("MainMenu:Missions");
		// Until tutorial step 2, the mission button hands over to the tutorial and hides itself
		// instead of opening mission selection.
		if (UTB_Constants.Tutorial_Num <= 1) {
			toturial.gameObject.SetActive(true);
			toturial.OnMissionPressed();
			Mission.SetActive(false);
		}
		else {
			MissionSelection.OpenDialog();
		}
	}

	private void RemoveFloatingItem(){

		try {
			// Finds units by the "units" tag and looks for their UTB_ItemController on the unit or
			// a parent. It destroys the ones created on the client that are still awaiting a
			// yes/no answer. Any exception is swallowed, so callers continue.
			GameObject[] units = GameObject.FindGameObjectsWithTag ("units");
			foreach(GameObject unit in units){
				UTB_ItemController item = unit.GetComponentInParent<UTB_ItemController> ();
				if(item != null && item.isClientSideUnit  && item.IsItemUnderYesNo){
					Destroy (item.gameObject);
				}
			}
		} catch (Exception) {
		}

	}

			
	public void OnButtonPressedSound () {
		FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.ButtonPressed);
	}


}
