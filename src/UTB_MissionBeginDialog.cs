/*
 * Shows the mission briefing: it counts the enemy tanks and SAM launchers in the scene, types the
 * briefing out one character at a time and, when Begin is pressed, closes itself and starts the
 * battle. Opening and closing also set the shared dialogue flags in UTB_Constants.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UTB_MissionBeginDialog : UTB_Dialog {
	private UTB_MissionsController missionController;
	public Text Count;
	public   UTB_GamePlayTutorial tutorial;
	private string AnimationString ;
	
	public void OpenDialog () {
		base.OpenDialog ();
		this.gameObject.SetActive(true);
		UTB_Constants.isDailogue = false ;
	}

	public void OpenDialog(UTB_MissionsController mission) {
		OpenDialog ();
		this.missionController = mission;
		// Objects are counted by tag when the dialog opens. For example, 4 enemy tanks and 2 SAMs
		// give "DESTROY 4 TANKS OUT THERE IN ENEMY TERRITORY. AND BE CAREFUL THERE ARE 2 SAM
		// LAUNCHER OUT THERE. ".
		string Enemycount = GameObject.FindGameObjectsWithTag ("EnemyTank").Length.ToString();
		string andMore = " TANKS OUT THERE IN ENEMY TERRITORY." ;
		string destroy = "DESTROY " + Enemycount;
		int count = GameObject.FindGameObjectsWithTag ("SAM").Length;
		if(count>0)
		{
			AnimationString = destroy + andMore +" AND BE CAREFUL THERE ARE "+ count+" SAM LAUNCHER OUT THERE. ";	
			SetText (Count);
		}else
		{
			AnimationString = destroy + andMore ;
			SetText (Count);
		}	

	}

	private void SetText(Text text){
		StartCoroutine(AnimateText(text,UTB_Constants.ResolveTextSize(AnimationString , 20),28));
	}

	/// <summary>
	/// At a speed of 28, one more character is shown every 1/28 s. A 100-character briefing takes
	/// about 3.6 s. The typing sound starts and stops around the loop.
	/// </summary>
	private IEnumerator AnimateText(Text text, string str , int speed){
		int currentLength = 1 ;
		if (FindObjectOfType <UTB_SoundManager> () != null) {
			FindObjectOfType <UTB_SoundManager> ().Play (UTB_SoundManager.Sound.TextType);
		}
		while (currentLength <= str.Length) {
			text.text = str.Substring (0, currentLength++);
			yield return new WaitForSeconds (1f / speed);
		}
		if (FindObjectOfType <UTB_SoundManager> ()!=null) {
			FindObjectOfType <UTB_SoundManager> ().Stop (UTB_SoundManager.Sound.TextType);
		}
	}
	
	public void CloseDialog() {
		base.CloseDialog();
		UTB_Constants.isDailogue = true ;
		UTB_Constants.isDailogueOpen = false;
		this.gameObject.SetActive(false);
	}


	public void OnBeginPressed() {
		if (FindObjectOfType<UTB_SoundManager>() != null) {
			// The typing sound is stopped here in case Begin is pressed before the text finishes.
			FindObjectOfType <UTB_SoundManager> ().Stop (UTB_SoundManager.Sound.TextType);

			FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.ButtonPressed);
		}
		CloseDialog();
		// This flag lets the mission HUD's fire button actually fire the player tank.
		UTB_BattleBaseController.IS_BATTLE_START = true;
		if (this.missionController != null) {
			this.missionController.UpdatePlayerTankOnMissionStart();
		}
		if (UTB_Constants.Tutorial_Num < 2) {
			if(tutorial!=null){
				tutorial.OnBeginPressed();
			}
		}
	}
	
}
