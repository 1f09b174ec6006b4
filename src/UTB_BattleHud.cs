/*
 * Drives the battle screen through preparation, fighting and result. UpdateBattleHudFirstTime
 * shows the pre-battle view, lists one row per user unit and starts a preparation countdown, while
 * InstantiatePrefab deploys the selected tank at a ray-cast tap point up to max_allow_tanks. The
 * start button or the end of the countdown, when a tank is placed, switches to the during-battle
 * view with tank icons and a battle countdown; firing runs a three-second cooldown and tanks can
 * be swapped. The timer or the end button hides the controls and asks the battle controller to
 * analyse the result, and ShowResultDialog opens the dialog two seconds later. Timers and the fire
 * cooldown are coroutines on this one component, so StopAllCoroutines ends all of them together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[AddComponentMenu("UTB/Battle/BattleHud")]
public class UTB_BattleHud : MonoBehaviour
{
	/// <summary>
	/// Resources folder prefix for tank sprites; each icon loads this path plus the item's
	/// prefeb_id.
	/// </summary>
	public string HUD_TANK_ICONS_PATH = "BattleHudTankIcons/";

	public Text BattleTimeLabel;
	public Text BattleTime;
	public Text goldCount;
	public Text medalCount;
	public GameObject content;
	public GameObject[] PreBattle_TankIcons;
	public GameObject SelectedTankIcon;
	public GameObject[] PostBattle_TankIcons;
	public GameObject startBattleButton;
	public GameObject endBattlebutton;
	public GameObject endBattlebutton2;
	public GameObject battleBaseDeploy;
	public GameObject BattleBaseContollers;
	public Scrollbar scrollbar;
	public float PanelWidth;
	public float margen;
	private Vector3 itemposition;
	public GameObject BeforeBattleView;
	public GameObject DuringBattleView;
	public GameObject JoyStickView;
	public GameObject FireButton;
	public GameObject ZoomInOutButton;
	public UTB_TemporaryMessageShow showmsg;
	public UTB_BattleWinFail WinFailDialog;

	/// <summary>
	/// Static, so the unit list is shared by every HUD instance; UpdateBattleHudFirstTime reloads
	/// it from the battle controller.
	/// </summary>
	static List<UTB_ItemInfoBO> UserBattleUnits;
	UTB_BattleBaseController controller;
	/// <summary>
	/// Rows hidden by a successful deploy are collected here.
	/// </summary>
	List<GameObject> LocalListItem = new List<GameObject>();

	public GameObject Radar;

	public AudioSource BattleMusic;

	/// <summary>
	/// Seconds left on the fire cooldown; CanFire stays false until Fire has counted it down.
	/// </summary>
	float FireTimer;
	bool CanFire = true;
	public Image FireFiller;

	public UTB_FadeInout Fade;
	public GameObject ProtectorCollider;
	public GameObject AimController;

	public float WaitTime;
	public float BattleTimer;

	public bool IsFromEndButton;

	bool isGameplayMode;

	/// <summary>
	/// Zoom keeps the active camera's field of view within 30 to 60 degrees.
	/// </summary>
	private float MIN_FOV = 30f;
	private float MAX_FOV  =60f;
	/// <summary>
	/// Last zoom bar value: a larger new value zooms in, a smaller one zooms out.
	/// </summary>
	float val;

	public UTB_ItemInfoBO SelectedTankInfo;
	public GameObject TempTankItem;
	
	bool tutorialCheck1 = true;
	bool tutorialCheck2 = true;
	bool tutorialCheck3 = true;
	void Start () 
	{	
		if(this.Radar != null)
		{
			this.Radar.SetActive(false);
		}
		
		if(ProtectorCollider != null)
		{
			ProtectorCollider.SetActive(true);
		}
		
		
		
		// The handle is set to minimum size before the zoom listener is attached.
		scrollbar.GetComponent<Scrollbar> ().size = 0;
		scrollbar.onValueChanged.AddListener (OnZoomBarValueChange);
		ResetPreBattleTanksIcon ();
		ResetPostBattleTanksIcon ();

		goldCount.text = UTB_BattleBaseController.getBattleInfo ().available_cash.ToString ();
		medalCount.text = UTB_BattleBaseController.getBattleInfo ().available_medals.ToString ();
		
		// During tutorial steps below 4 the top view camera's TouchCamera2 is switched off.
		if(UTB_Constants.Tutorial_Num < 4)
		{
			UTB_BattleBaseController.getBattleCameraController().TopViewCamera.GetComponent<TouchCamera2>().enabled = false;
		}
		
		 if(PreferenceManager.getMusicStatus())
           BattleMusic.Play();
           else
           BattleMusic.Stop();
		
	}
	public void OnRestorePressed()
    {
    }

	/// <summary>
	/// Changes only the alpha of the object's Image colour, keeping its RGB.
	/// </summary>
	public void SetAlpha(GameObject go , float alpha)
	{
		Color goCol = go.GetComponent<Image>().color;
		goCol.a = alpha;
		go.GetComponent<Image>().color = goCol ;
	}

	/// <summary>
	/// Does nothing while there is no battle info; the preparation countdown starts even when the
	/// user has no units to list.
	/// </summary>
	public void UpdateBattleHudFirstTime()
	{	
			if (UTB_BattleBaseController.getBattleInfo () != null)
			{
				EnableBeforeBattleView ();
				UserBattleUnits = UTB_BattleBaseController.getUserBattleItems ();
				if (UserBattleUnits != null && UserBattleUnits.Count>0 )
				{

					UpdateUserBattleItems ();
			}
			StartCoroutine (StartBeforeBattleTimer ());
		} 
	}
	
	public void EnableBeforeBattleView()
	{
		UTB_BattleBaseController.getBattleCameraController ().EnableTopViewCamera ();
		BeforeBattleView.SetActive (true);
		DuringBattleView.SetActive (false);
		JoyStickView.SetActive (false);
	}
	/// <summary>
	/// Called by OnStartBattlePrssed or after the preparation countdown; it hides the pre-battle
	/// view, shows the tank icons, starts the battle and turns off the top view camera's battle
	/// touch controller.
	/// </summary>
	public void EnableDuringBattleView()
	{
		if(ProtectorCollider != null)
		{
			ProtectorCollider.SetActive(false);
		}
		
		if(AimController != null)
		{
			AimController.SetActive(true);
		}
		BeforeBattleView.SetActive (false);
		DuringBattleView.SetActive (true);
		JoyStickView.SetActive (true);

		UpdatePostBattleTankIcon (GetBattleController ().GetPlacedTankCount ());
		GetBattleController ().StartBattle ();

		UTB_BattleBaseController.getBattleCameraController().GetTopViewCamera().GetComponentInChildren<UTB_TouchControllerBattle>().enabled = false;

		if(this.Radar != null)
		{
			this.Radar.SetActive(true);
		}
	}
	void UpdateUserBattleItems()
	{
		// With ConWidth 1000, PanelWidth 200 and margen 20, rows sit at local x -400, -180, 40 and
		// so on.
		float ConWidth = Scroller.getScollerWidth (UserBattleUnits.Count , PanelWidth , margen);
		RectTransform rect = content.transform.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2 (ConWidth , rect.sizeDelta.y );
		float xPos =  (ConWidth / -2 ) + 100;
		
		itemposition = new Vector3(xPos , 0 , 0);
		
		ClearParent ();
		// One row per unit from the TempTankItem template; a tap on a row picks that tank to deploy.
		foreach (UTB_ItemInfoBO unit in UserBattleUnits)
		{
			// Each click listener captures its own item and row.
			UTB_ItemInfoBO item = unit;
			GameObject row = Instantiate (TempTankItem);
			row.transform.SetParent (content.transform, false);
			row.transform.localPosition = itemposition;
			itemposition.x += PanelWidth + margen;
			row.GetComponent<Image> ().sprite = Resources.Load<Sprite> (HUD_TANK_ICONS_PATH + item.prefeb_id);
			row.SetActive (true);
			row.GetComponent<Button> ().onClick.AddListener (() => SelectTankToDeploy (item, row));
		}
	}
	
	public void ClearParent()
	{
		int length = content.transform.childCount;
		// Destroy is deferred to the end of the frame, so the child count read first stays valid
		// while the loop runs.
		for(int i = length-1 ; i>=0 ; i--)
		{
			Destroy(content.transform.GetChild(i).gameObject);
		}
	}

	public void UserTank2Pressed() 
	{ 
		FindObjectOfType<UTB_SoundManager>().Play (UTB_SoundManager.Sound.ButtonPressed); 
		UpdateTankAsUserSelected (2); 
	}
	public void UserTank3Pressed() 
	{ 
		FindObjectOfType<UTB_SoundManager>().Play (UTB_SoundManager.Sound.ButtonPressed); 
		UpdateTankAsUserSelected (3); 
	}
	public void UserTank4Pressed() 
	{ 
		FindObjectOfType<UTB_SoundManager>().Play (UTB_SoundManager.Sound.ButtonPressed); 
		UpdateTankAsUserSelected (4); 
	}
	private void UpdateTankAsUserSelected(int Tank_No)
	{
		// Tank_No counts from 1; a destroyed tank cannot be selected, and the cooldown is then
		// left as it is.
		if(GetBattleController().GetPlayerDeployedTanks()[Tank_No-1].IsDestoyed)
		{
			return;
		}
		GetBattleController().ChangePlayerControlledTank(Tank_No);
		UpdatePostBattleTankIconOnSwap(GetBattleController().GetPlayerDeployedTanks());
		// Swapping tanks resets the fire cooldown to full; the old cooldown stops.
		StopCoroutine("Fire");
		FireFiller.fillAmount = 1;
		CanFire = true;
	}
	public void OnEndBattlePrssed()
	{
		OnBattleEnds ();
		IsFromEndButton = true;
		
		// In this class only a successful deploy turns startBattleButton on, so this branch means
		// a tank is placed and the battle is scored; otherwise the base reloads.
		if(startBattleButton.activeSelf)
		{
			// The battle timer stops first; the result's coroutine starts on this HUD.
			StopAllCoroutines();
			GetBattleController ().AnalyseBattleResult ();
		}
		else
		{
			FindObjectOfType<UTB_BattleBaseController>().LoadBaseData ();
		}

	}
	public void OnStartBattlePrssed()
	{
		// Stops the preparation countdown so it cannot start the battle a second time.
		StopAllCoroutines();
		EnableDuringBattleView ();
		StartCoroutine(StartBattleTimer()); 
	}
	IEnumerator StartBeforeBattleTimer()
	{
		// With 10 seconds the label shows 10s, then counts down to 0s one second apart, about 11
		// seconds in all.
		float battlePrepTime = UTB_BattleBaseController.getBattleInfo ().battle_preparation_time;
		BattleTimeLabel.text = "BATTLE STARTS IN";
		BattleTime.text = battlePrepTime + "s";

		yield return new WaitForSeconds(1);
		while(battlePrepTime > 0)
		{
			battlePrepTime--;
			BattleTime.text = battlePrepTime + "s";
			yield return new WaitForSeconds(1);
		}
		
		// Without a placed tank the battle never starts and the player goes back home.
		if(startBattleButton.activeSelf)
		{
			EnableDuringBattleView ();
			StartCoroutine(StartBattleTimer()); 
		}
		else
		{
			UTB_GAController.DesignEvent("EnemyBase:ReturnHome");
			FindObjectOfType<UTB_BattleBaseController>().LoadBaseData ();
		}
	}

	IEnumerator StartBattleTimer()
	{
		float battleTime = UTB_BattleBaseController.getBattleInfo ().battle_time;
		BattleTimeLabel.text = "BATTLE ENDS IN";
		BattleTime.text = battleTime + "s";

		// The count drops before each wait, so a battle_time of 60 shows 59s at once, reaches 0s
		// after 59 seconds and ends after 60.
		while(battleTime > 0)
		{
			battleTime--;
			BattleTime.text = battleTime + "s";
			yield return new WaitForSeconds(1);
		}
		OnBattleEnds();
		GetBattleController().AnalyseBattleResult ();
	}

	public void OnBattleEnds()
	{
		endBattlebutton.SetActive (false);
		endBattlebutton2.SetActive (false);
		JoyStickView.SetActive (false);
		FireButton.SetActive (false);
		ZoomInOutButton.SetActive (false);
	}
	/// <summary>
	/// Flips between gameplay mode, with the aim shown and the joystick hidden, and the opposite;
	/// shadow distance is set to 0 either way, then the camera controller switches cameras.
	/// </summary>
	public void ToggleCamera()
	{
		if(isGameplayMode == false)
		{
			isGameplayMode = true;
			JoyStickView.SetActive (false);
			if(AimController != null)
			{
				AimController.SetActive(true);
			}
			UTB_QualitySettingManager.SetShadowsDistance(0);
		}
		else
		{
			isGameplayMode = false;
			JoyStickView.SetActive (true);
			if(AimController != null)
			{
				AimController.SetActive(false);
			}
			UTB_QualitySettingManager.SetShadowsDistance(0);
		}
		UTB_BattleBaseController.getBattleCameraController ().ToggleCamera (this);
	}
	public void OnZoomBarValueChange(float value)
	{
		Camera cam = UTB_BattleBaseController.getBattleCameraController ().GetActiceCam ();
		float cameraFov = cam.fieldOfView;
		// The step uses the bar's current value, not the change: from 60 degrees and val 0, a
		// value of 0.1 gives 60 - 10.25 = 49.75, then 0.05 gives 49.75 + 5.25 = 55.
		if (value > val) {
			cameraFov -= (value * 100 + 0.25f);
		} else {
			cameraFov += (value * 100 + 0.25f);
		}
		val = value;
		cam.fieldOfView = Mathf.Clamp (cameraFov, MIN_FOV, MAX_FOV);
	}
	private void MoveAndHide(GameObject go)
	{
		// Slides the object 3 local units up over 0.3 seconds, then deactivates it.
		Vector3 dest = new Vector3 (go.transform.localPosition.x , go.transform.localPosition.y +3 , go.transform.localPosition.z) ;
		LeanTween.moveLocal (go,dest , 0.3f).setOnComplete ((obj) => hide (go));
		
	}
	private void hide(GameObject go)
	{
		go.SetActive (false);
	}
	public void showMsg(string msg)
	{
		showmsg.ShowMessage (msg);
	}
	#region ---------------------Fire Control--------------------------------
	
	public void FireButtonClick()
	{
		// A press during the cooldown is ignored; Fire is started by name so
		// UpdateTankAsUserSelected can stop it with StopCoroutine("Fire").
		if(CanFire)
		{
			CanFire = false;
			StartCoroutine("Fire");
		}
	}
	
	IEnumerator Fire()
	{
		UTB_PlayerDeployedTank selectedTank = SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>();
		FireTimer = GetFireRate ();
		FireRocket ();
		StartCoroutine(StartFillerCoroutine(FireTimer));
		// With a rate of 3 the timer goes 2, 1, 0 with a one-second wait after each step, so
		// CanFire returns after about 3 seconds.
		while(true)
		{
			FireTimer--;
			yield return new WaitForSeconds(1);
			if(FireTimer <= 0)
			{
				FireTimer = 0;
				break;
			}
		}
		CanFire = true;
	}
	
	IEnumerator StartFillerCoroutine( float time)
	{
		if(FireFiller != null)
		{
			FireFiller.fillAmount = 0;
			while(true)
			{
				// Adds deltaTime / time each frame, so with time 3 the bar fills from 0 to 1 in
				// about 3 seconds.
				FireFiller.fillAmount += 1.0f / time * Time.deltaTime;
				yield return new WaitForEndOfFrame();
				if(FireFiller.fillAmount >= 1)
				{
					break;
				}	
			}
		}
		
	}
	
	/// <summary>
	/// Returns 3 seconds; the tank icon's component is read but does not change the rate.
	/// </summary>
	private float GetFireRate ()
	{
		float res = 3;
		UTB_PlayerDeployedTank selectedTank = SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>();
		if(res <= 0)
		{
			res = 3;
		}
		return res;
	}
	
	private void FireRocket()
	{
		// A press before IS_BATTLE_START still starts the cooldown but fires nothing.
		if (UTB_BattleBaseController.IS_BATTLE_START)
		{
			GetBattleController().GetPlayerControlledTank().Fire();	
		}
	}
	
	
	#endregion -------------------------------------------------
	public void FiringButtonClick(){	}
	
	
	
	UTB_BattleBaseController GetBattleController()
	{
		if(controller == null)
		{	
			controller = FindObjectOfType<UTB_BattleBaseController> ();
		}
		return controller;
	}


	private void UpdatePreBattleTankIcon(int count , string prefebId)
	{
		if(count <= 0)
		{
			return;
		}
		// Turns on the first count icons; only the newest, at index count - 1, gets this sprite,
		// so earlier icons keep theirs. With count 3, icons 0 to 2 show and icon 2 changes.
		for(int i = 0 ; i< count ; i++ )
		{
			PreBattle_TankIcons[i].SetActive(true);
			if(i == count - 1)
			{
				PreBattle_TankIcons[i].GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(HUD_TANK_ICONS_PATH + prefebId);
			}
		}
	}

	void UpdatePostBattleTankIcon(int count)
	{
		if(count <= 0)
		{
			return;
		}
		List<UTB_ItemInfoBO> items = GetBattleController().GetPlayerDeployedItems();
		// The first deployed item fills SelectedTankIcon and item i + 1 fills
		// PostBattle_TankIcons[i]; with count 3, items 1 and 2 go to icons 0 and 1.
		string prefebId = items[0].prefeb_id;
		if(count == 1)
		{
			SelectedTankIcon.SetActive(true);
			SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().icon.sprite = Resources.Load<Sprite>(HUD_TANK_ICONS_PATH + prefebId);
		}
		else
		{
			SelectedTankIcon.SetActive(true);
			SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().icon.sprite = Resources.Load<Sprite>(HUD_TANK_ICONS_PATH + prefebId);
			for(int i = 0 ; i< count-1 ; i++ )
			{
				prefebId = items[i + 1].prefeb_id;
				PostBattle_TankIcons[i].SetActive(true);
				PostBattle_TankIcons[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(HUD_TANK_ICONS_PATH + prefebId);
			}
		}
	}

	void UpdatePostBattleTankIconOnSwap(List<UTB_TankController> list)
	{
		if(list.Count == 0)
		{
			return;
		}
		ResetPostBattleTanksIcon();
		// Relies on the deployed items matching the tank list index by index: list[0] goes to
		// SelectedTankIcon, list[i] to PostBattle_TankIcons[i - 1], each icon bound to its tank.
		for(int i=0 ; i<list.Count ; i++)
		{
			string prefebId = GetBattleController().GetPlayerDeployedItems()[i].prefeb_id;
			if(i == 0)
			{
				SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().icon.sprite = Resources.Load<Sprite>(HUD_TANK_ICONS_PATH + prefebId);
				SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().SetTankController(list[i] );
			}
			else
			{
				
				PostBattle_TankIcons[i-1].GetComponent<Image>().sprite = Resources.Load<Sprite>(HUD_TANK_ICONS_PATH + prefebId);
				PostBattle_TankIcons[i-1].GetComponent<UTB_PlayerDeployedTank>().SetTankController(list[i]);
			}
		}
		StartCoroutine( ShowDuringBattleTanksIcons(GetBattleController().GetPlacedTankCount()) );
	}
	IEnumerator ShowDuringBattleTanksIcons(int count)
	{
		SelectedTankIcon.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		// The selected icon shows at once and the others 0.2 seconds apart: with count 3, icon 0
		// at 0.2 and icon 1 at 0.4 seconds.
		for(int i = 0 ; i< count-1 ; i++ )
		{
			PostBattle_TankIcons[i].SetActive(true);
			yield return new WaitForSeconds(0.2f);
		}
	}
	Vector3 GetTapPosition()
	{
		Vector3 pos = new Vector3(0,0,0);
		UTB_Constants.IS_BATTLE_HUD_DRAGGING = true;

		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		// Only a hit on an object tagged plane counts; without one the point stays at the origin.
		if (Physics.Raycast (ray, out hit)) 
		{
			if(hit.collider.tag == "plane")
			{
				pos = hit.point;
			}
		}

		// On Android the first touch is cast too and, when it hits the plane, replaces the mouse
		// result.
		if (Application.platform == RuntimePlatform.Android) {

			Touch touch = Input.touches[0];
			Vector3 touchPos = touch.position;
			
			RaycastHit touchHit;
			Ray touchRay = Camera.main.ScreenPointToRay (touchPos);
			
			if (Physics.Raycast (touchRay, out touchHit)) 
			{
				if(touchHit.collider.tag == "plane")
				{
					pos = touchHit.point;
				}
			}
		}


		
		// Tutorial steps below 4 force z to -35.
		if(UTB_Constants.Tutorial_Num < 4)
		{
			pos = new Vector3(pos.x ,pos.y , -35);
		}
		return pos;

	}
	private void ResetPreBattleTanksIcon()
	{
		for(int i=0 ; i<PreBattle_TankIcons.Length ; i++)
		{
			PreBattle_TankIcons[i].SetActive(false);
		}
	}
	private void ResetPostBattleTanksIcon()
	{
		SelectedTankIcon.SetActive(false);
		for(int i=0 ; i<PostBattle_TankIcons.Length ; i++)
		{
			PostBattle_TankIcons[i].SetActive(false);
		}
	}
	public void UpdateTankHealthUI(UTB_TankController tank)
	{
		UTB_PlayerDeployedTank selectedTank = SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>();
	}

	public void ShowResultDialog(bool IsWin , int cash , int medal , int percentage , List<UTB_ItemInfoBO> list)
	{
		
		if(this.Radar != null)
		{
			this.Radar.SetActive(false);
		}
		// The battle is over: its timer stops and its controls hide, so it is not scored again.
		StopAllCoroutines();
		OnBattleEnds();
		StartCoroutine(SHowResult(IsWin,cash,medal,percentage,list));
	}
	
	IEnumerator SHowResult(bool IsWin , int cash , int medal , int percentage , List<UTB_ItemInfoBO> list)
	{
		// The result dialog opens two seconds after the battle ends.
		yield return new WaitForSeconds(2);
		WinFailDialog.ShowResult (IsWin, cash, medal, percentage, list);
	}
	public void SelectTankToDeploy(UTB_ItemInfoBO item , GameObject listItem)
	{
			SelectedTankInfo = item;
			UTB_Constants.TempListItem = listItem;
			// The chosen row is dimmed to alpha 0.3 and kept in UTB_Constants.TempListItem;
			// tutorial steps up to 3 tell the tutorial a tank was pressed.
			SetAlpha(UTB_Constants.TempListItem , 0.3f);
			
			if(UTB_Constants.Tutorial_Num <= 3)
			UnityEngine.Object.FindObjectOfType<UTB_BattleTutorial>().OnTankPressed();

	}
public void InstantiatePrefab(UTB_ItemInfoBO item , GameObject listItem , Vector3 pos)	
{	
		// A null item or row does nothing.
		if(item == null || listItem == null)
		{
			return;
		}
		
		
		// Deploys only below max_allow_tanks: with a limit of 3 and 2 placed, this tank becomes
		// the third and the next one is refused.
		if(GetBattleController().GetPlacedTankCount() < UTB_BattleBaseController.getBattleInfo().max_allow_tanks)
		{
			LocalListItem.Add(listItem);
			startBattleButton.SetActive (true);
			listItem.SetActive(false);

			// The pos argument is replaced by the ray-cast tap point.
			pos = GetTapPosition();

			GetBattleController().DeployTank(item , pos);
			UpdatePreBattleTankIcon(GetBattleController().GetPlacedTankCount(), item.prefeb_id);
			// The newest tank is the last in the deployed list and is handed to the touch
			// controller for dragging.
			UTB_TankController tank = GetBattleController().GetPlayerDeployedTanks()[GetBattleController().GetPlayerDeployedTanks().Count - 1];
			FindObjectOfType<UTB_TouchControllerBattle>().setTodrag(tank.gameObject.transform);
			// The first tank binds to SelectedTankIcon; tank n, for n of 2 or more, binds to
			// PostBattle_TankIcons[n - 2].
			if(GetBattleController().GetPlacedTankCount() <= 1)
			{
				SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().SetTankController(tank );
			}
			else
			{
				PostBattle_TankIcons[GetBattleController().GetPlacedTankCount() -2 ].GetComponent<UTB_PlayerDeployedTank>().SetTankController(tank );
			}
			
		}else
		{
			// A refused row is shown again; the message depends on whether the HQ upgrade level is
			// at least 7.
			listItem.SetActive(true);
			
			if(UTB_PlayerController.getHQInfo().current_upgrade_level >= 7)
			{
				showMsg ("Item deploy limit exceeded.");
			}else
			{
				showMsg ("Please Upgrade HQ to deploy more tanks in battle.");
			}
		}
	}	
		
	/// <summary>
	/// Same deploy path as the three-argument overload, without its null check.
	/// </summary>
	public void InstantiatePrefab(UTB_ItemInfoBO item , GameObject listItem)	
		{	
		
		if(GetBattleController().GetPlacedTankCount() < UTB_BattleBaseController.getBattleInfo().max_allow_tanks)
		{
			LocalListItem.Add(listItem);
			startBattleButton.SetActive (true);
			listItem.SetActive(false);
			
			Vector3 pos = GetTapPosition();
			
			GetBattleController().DeployTank(item , pos);
			UpdatePreBattleTankIcon(GetBattleController().GetPlacedTankCount(), item.prefeb_id);
			UTB_TankController tank = GetBattleController().GetPlayerDeployedTanks()[GetBattleController().GetPlayerDeployedTanks().Count - 1];
			FindObjectOfType<UTB_TouchControllerBattle>().setTodrag(tank.gameObject.transform);
			if(GetBattleController().GetPlacedTankCount() <= 1)
			{
				SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().SetTankController(tank );
			}
			else
			{
				PostBattle_TankIcons[GetBattleController().GetPlacedTankCount() -2 ].GetComponent<UTB_PlayerDeployedTank>().SetTankController(tank );
			}
			
		}else
		{
			listItem.SetActive(true);
			
			if(UTB_PlayerController.getHQInfo().current_upgrade_level >= 7)
			{
				showMsg ("Item deploy limit exceeded.");
			}else
			{
				showMsg ("Please Upgrade HQ to deploy more tanks in battle.");
			}
		}
	}
}
