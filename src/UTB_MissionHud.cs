/*
 * Runs the in-mission HUD: the enemy counter, the camera zoom slider, the fire button with its
 * cooldown filler, and the delayed win or lose dialog. Firing goes through the mission controller,
 * which is looked up once on first use. A fire button press is ignored until the previous cooldown
 * ends. During the early tutorial, the first presses also advance the gameplay tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UTB_MissionHud : MonoBehaviour {
	
	
	public Text BattleTimeLabel;
	public Text BattleTime;
	public Text RemainingEnemies;
	private float MIN_FOV = 30;
	private float MAX_FOV = 60;
	
	public GameObject SelectedTankIcon;
	public GameObject endBattlebutton;

	public GameObject JoyStickView;
	public GameObject camera ;	
	public UTB_TemporaryMessageShow showmsg ;
	public UTB_MissionWinFail WinFailDialog;
	public Image FireFiller ; 
	public GameObject Radar; 
	public UTB_MissionBeginDialog MissionBeginDialog;

	private UTB_MissionsController missionController;
	
	/// <summary>
	/// The zoom slider value from the previous call. It decides whether the slider moved up or
	/// down.
	/// </summary>
	private float val;

	 
	void Start() {
		if (FindObjectOfType<UTB_SoundManager>() != null) {
			if (PreferenceManager.getMusicStatus()) {
				FindObjectOfType<UTB_SoundManager>().PlayMissionBGSound(UTB_SoundManager.Sound.MissionBG);
			}
			else {
				FindObjectOfType<UTB_SoundManager>().StopMissionBGSOund(UTB_SoundManager.Sound.MissionBG);
			}
		}
	}

	public void OnStartMission() {
		if (this.Radar != null) {
			this.Radar.SetActive(true);
		}
	}


	public void UpdateRemainingEnemies(int count) {
		if (this.RemainingEnemies != null) {
			RemainingEnemies.text = "REMAINING ENEMIES: " + count;
		}
	}

	public void OnZoomBarValueChange(float value){
		float cameraFov = camera.GetComponent<Camera>().fieldOfView;
		// Example: with the slider moving from 0 to 0.1, a FOV of 60 becomes 60 - 10.25 = 49.75.
		// Moving down to 0.05 then adds 5.25, giving 55. The result is clamped to 30–60.
		if (value > val) {
			cameraFov -= (value * 100 + 0.25f);
			val = value;
		} else {
			cameraFov += (value * 100 + 0.25f);
			val = value;
		}
		cameraFov = Mathf.Clamp (cameraFov , MIN_FOV,MAX_FOV);
		camera.GetComponent<Camera>().fieldOfView = cameraFov;
	}
	
	public void SetTankInfoInUI(UTB_TankController tank) {
		SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().SetTankController(tank);
	}
	
	public void showMsg(string msg){
		showmsg.ShowMessage (msg);
	}
	
	public void OnEndMission(){
		if (FindObjectOfType<UTB_SoundManager>() != null) {
			FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.ButtonPressed);
		}
		endBattlebutton.SetActive(false);
		getMissionController().EndBattle();
	}
	public void FireButtonClick(){
		if (CanFire ) {
			if(UTB_PlayerController.getPlayerInfo() != null && UTB_PlayerController.getPlayerInfo().is_tutorial_completed < 2) {
				// In the tutorial, the first shot with is_tutorial_completed at 1 or less reports
				// LeftDone. The next shot reports RightDOne. Each is reported once.
				if(UTB_PlayerController.getPlayerInfo().is_tutorial_completed <= 1 && !firstTimeFire) {
					tutorial.LeftDone();
					firstTimeFire = true;
				}
				else if(!IsTutorialCOmp) {
					tutorial.RightDOne();
					IsTutorialCOmp = true;
				}
			}
			CanFire = false;
			StartCoroutine (Fire());
			if (FindObjectOfType<UTB_SoundManager>() != null) {
				FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TankFire);
			}
		}
	}
	private bool CanFire = true;
	private float FireTimer ;
	/// <summary>
	/// Counts the cooldown down in one-second waits. With the rate of 3, the timer reaches 0 after
	/// three waits, so firing reopens after about 3 s. The filler fills at 1/time per second, so it
	/// finishes at about the same moment.
	/// </summary>
	private IEnumerator Fire() {
		FireTimer = GetFireRate();
		FireRocket ();
		StartCoroutine (StartFillerCoroutine (FireTimer));
		while(true) {
			FireTimer--;
			yield return new WaitForSeconds(1);
			if(FireTimer <= 0) {
				FireTimer = 0;
				break;
			}
		}
		CanFire = true;
	}
	
	private IEnumerator StartFillerCoroutine(float time) {
		if (FireFiller != null) {
			FireFiller.fillAmount = 0;
			while (true) {
				FireFiller.fillAmount += 1 / time * Time.deltaTime;
				yield return new WaitForEndOfFrame ();
				if (FireFiller.fillAmount >= 1) {
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Always returns 3 seconds.
	/// </summary>
	private float GetFireRate() {
		float fireRate = 3;
		UTB_PlayerDeployedTank playerDeployedTank = SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>();
		if (fireRate <= 0) {
			fireRate = 3;
		}
		return fireRate;
	}
	
	private void FireRocket() {
		// Firing needs the battle to have been started by the briefing's Begin button and a player
		// tank to exist.
		if(UTB_BattleBaseController.IS_BATTLE_START && getMissionController() != null && getMissionController().GetPlayerTank() != null) {
			getMissionController().GetPlayerTank().Fire();
		}
	}
	
	public void FiringButtonClick(){
	}
	

	public void ShowMissionResultDialog(int cash , int xp, bool isWon , float time, int missNo) {
		if (this.Radar != null) {
			this.Radar.SetActive(false);
		}
		// The radar hides immediately. The win or lose dialog appears only after the given delay
		// in seconds.
		StartCoroutine (ShowResultDialog (cash, xp, isWon, time,missNo));
	}
	
	private IEnumerator ShowResultDialog(int cash, int xp, bool isWon , float time , int missNo){
		yield return new WaitForSeconds(time);

		if (isWon) {
			WinFailDialog.OnWin(cash,xp,missNo);
		} else {
			WinFailDialog.OnLose(cash,missNo);
		}
		UTB_GAController.DesignEvent("MainMenu:Missions:End:Mission" + getMissionController().Mission_No);

	}
	
	
	public void UpdateTankHealthUI(UTB_TankController tank) {
		SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().SetTankController(tank);
	}
	
	public UTB_MissionsController getMissionController(){
		// The mission controller is found once and then cached.
		if (missionController == null) {
			missionController = FindObjectOfType<UTB_MissionsController>();
		}
		return missionController;
	}


	public  UTB_GamePlayTutorial tutorial;
	private bool firstTimeFire = false;
	private bool IsTutorialCOmp = false;
	public Image TankIcon ;
}
