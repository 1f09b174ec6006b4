/*
 * Shows the end-of-battle panel: ShowResult chooses the win or the lose screen and fills its gold,
 * medal and percentage texts. It also lays out icons for the items in the list passed in. isWin is
 * stored first because the empty-list message and the return-home analytics both read it later. If
 * the tutorial is still at step 3 or earlier, the same call marks the tutorial complete and forces
 * a sync. Returning home shows the Layer cover, sends analytics, reloads the base and stops both
 * result sounds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UTB_BattleWinFail : MonoBehaviour {
	public GameObject WinScreen,failScreen;
	public Text WinMedals,WinGold,FailMedals,FailGold,percentage,percentageLost,troopExpandedMsg,troopExpandedMsgLost;
	public GameObject[] troopsIcons,troopsIconsLost;
	public GameObject rightAnimate,leftAnimate,Layer;
	bool isWin;
	// Use this for initialization
	void Start () {
		// Layer stays hidden until OnReturnHomePressed shows it.
		Layer.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ShowResult(bool status,int gold,int medal, int percentage, List<UTB_ItemInfoBO>list)
	{
		// Must be set before OnWin/OnLose, since UpdateListItems reads it when the list is empty.
		isWin = status;
		UTB_GAController.DesignEvent ("StartBattle:EndBattle:EndBattle");
		if (status) {
			OnWin (gold,medal,percentage,list);
		} else {
			OnLose (gold,medal,percentage,list);
		}
		// Setting Tutorial_Num to 4 afterwards keeps this completion block from running again on
		// later results.
		if (UTB_Constants.Tutorial_Num <= 3) {
			UTB_SyncManager.SetTutorialStateInSync (4);
			FindObjectOfType<UTB_GameState> ().ForceSync (null);
			UTB_Constants.Tutorial_Num = 4;
			UTB_GAController.DesignEvent ("TutorialStart:Step4:Complete");
			UTB_GAController.DesignEvent ("TutorialComplete");
		}
	}
	public void OnWin(int gold,int medal,int percent, List<UTB_ItemInfoBO>list)
	{
		FindObjectOfType<UTB_SoundManager> ().Play (UTB_SoundManager.Sound.BattleWin);
		WinScreen.SetActive (true);
		failScreen.SetActive (false);
		UTB_Constants.AnimateText (this, WinGold, 0, gold, 1);
		UTB_Constants.AnimateText (this, WinMedals, 0, medal, 1);
		UTB_Constants.AnimateText (this, percentage, 0, percent, 1);
		UpdateListItems (list, troopsIcons);
	}

	public void OnLose(int gold,int medal,int percent,List<UTB_ItemInfoBO>list)
	{
		FindObjectOfType<UTB_SoundManager> ().Play (UTB_SoundManager.Sound.BattleFail);
		WinScreen.SetActive (false);
		failScreen.SetActive (true);
		UTB_Constants.AnimateText (this, FailGold, 0, gold, 1);
		UTB_Constants.AnimateText (this, FailMedals, 0, medal, 1);
		UTB_Constants.AnimateText (this, percentageLost, 0, percent, 1);
		UpdateListItems (list,troopsIconsLost);
	}

	private void UpdateListItems(List<UTB_ItemInfoBO> list, GameObject[] Ilist)
	{
		// Hides every icon first, then centres up to four icons 80 units apart around x = 0; for
		// example, three items go to -80, 0 and 80. With more than four items, no branch matches
		// and all icons stay hidden.
		if (list != null && list.Count > 0) {
			HideAllItems ();
			if (list.Count == 1) {
				// y and z always come from the first icon, so every icon shares one row; Ilist
				// must hold at least as many icons as the list has items.
				ActiveTroopIcon (Ilist [0], list [0], new Vector3 (0, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
			} else if (list.Count == 2) {
				ActiveTroopIcon (Ilist [0], list [0], new Vector3 (-40, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
				ActiveTroopIcon (Ilist [1], list [1], new Vector3 (40, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
			} else if (list.Count == 3) {
				ActiveTroopIcon (Ilist [0], list [0], new Vector3 (-80, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
				ActiveTroopIcon (Ilist [1], list [1], new Vector3 (0, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
				ActiveTroopIcon (Ilist [2], list [2], new Vector3 (80, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
			} else if (list.Count == 4) {
				ActiveTroopIcon (Ilist [0], list [0], new Vector3 (-120, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
				ActiveTroopIcon (Ilist [1], list [1], new Vector3 (-40, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
				ActiveTroopIcon (Ilist [2], list [2], new Vector3 (40, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
				ActiveTroopIcon (Ilist [3], list [3], new Vector3 (120, Ilist [0].transform.localPosition.y, Ilist [0].transform.localPosition.z));
			}
		} else {
			HideAllItems ();
			// Shows the message of the panel that is open.
			(isWin ? troopExpandedMsg : troopExpandedMsgLost).gameObject.SetActive (true);
		}
	}

	private void ActiveTroopIcon(GameObject go,UTB_ItemInfoBO item,Vector3 pos)
	{
		if (go != null) {
			go.SetActive (true);
			// Loads the sprite from the Resources path "ItemsIcons/" plus the item's prefeb_id,
			// for example "ItemsIcons/12".
			go.GetComponent<UTB_ExpndedTroopItem> ().child.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("ItemsIcons/" + item.prefeb_id);
			go.transform.localPosition = pos;
		}
	}

	private void HideAllItems()
	{
		// Hides both the win and the lose icon sets, whichever panel is showing.
		for (int i = 0; i < troopsIcons.Length; i++) {
			troopsIcons [i].SetActive (false);
		} 

		for (int i = 0; i < troopsIconsLost.Length; i++) {
			troopsIconsLost [i].SetActive (false);
		}
	}

	public void OnReturnHomePressed()
	{
		Layer.SetActive (true);
		if (isWin)
		{
			UTB_GAController.DesignEvent ("StartBattle:Success:ReturnHome");
			UTB_GAController.DesignEvent ("StartBattle:EndBattle:Success:ReturnHome");
		}
		else
		{
			UTB_GAController.DesignEvent ("StartBattle:Failure:ReturnHome");
			UTB_GAController.DesignEvent ("StartBattle:EndBattle:Failure:ReturnHome");
			// An extra failure event is sent when the battle HUD reports the battle ended through
			// its end button.
			if(UTB_BattleBaseController.getBattleHud().IsFromEndButton)
				UTB_GAController.DesignEvent ("EnemyBase:EndBattle:FailureScreen:ReturnHome");
		}	
		FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.ButtonPressed);
		FindObjectOfType<UTB_BattleBaseController>().LoadBaseData();
		FindObjectOfType<UTB_SoundManager>().Stop(UTB_SoundManager.Sound.BattleWin);
		FindObjectOfType<UTB_SoundManager>().Stop(UTB_SoundManager.Sound.BattleFail);
	}

}
