using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End-of-mission win or fail panel: shows and pays the rewards, records the mission's result and
/// returns to the mission picker.
/// </summary>
public class UTB_MissionWinFail : MonoBehaviour {
	public GameObject WinScreen, FailScreen;
	public Text WinCash, WinXp, FailCash, MissionNo;

	public void OnWin(int cash, int xp, int missionNo)
	{
		SetResult(cash, xp, missionNo, 1);
		PlaySound(UTB_SoundManager.Sound.MissionWin);
		WinScreen.SetActive(true);
		FailScreen.SetActive(false);
		UTB_Constants.AnimateText(this, WinCash, 0, cash, 1);
		UTB_Constants.AnimateText(this, WinXp, 0, xp, 1);
	}

	public void OnLose(int cash, int missionNo)
	{
		SetResult(cash, 0, missionNo, 0);
		PlaySound(UTB_SoundManager.Sound.MissionFail);
		WinScreen.SetActive(false);
		FailScreen.SetActive(true);
		UTB_Constants.AnimateText(this, FailCash, 0, cash, 1);
	}

	void SetResult(int cash, int xp, int missionNo, int status)
	{
		gameObject.SetActive(true);
		MissionNo.text = "MISSION " + missionNo;
		UTB_PlayerInfoBO info = UTB_PlayerController.getPlayerInfo();
		info.current_cash += cash;
		info.current_xp += xp;
		info.current_energy -= info.mission_required_energy;
		if (status == 1 && missionNo > info.mission_no)
		{
			info.mission_no = missionNo;
		}
		UTB_SyncManager.SetCashDeltaInSync(this, cash, (int)UTB_Constants.SYNC_CASH_TYPE.DEFAULT);
		UTB_SyncManager.SetXpDeltaInSync(this, xp);
		// The XP is synced first, so the result's answer carries the level it lifts; the kept game state
		// waits for both answers, as Continue may leave the scene first.
		MonoBehaviour state = UTB_PlayerController.getGameState();
		UTB_SyncManager.SyncData(state, (synced, m) => UTB_ServerCallsController.MissionResult(state, new UTB_MissionResultRequestBO(missionNo, info.mission_required_energy, status), (code, message, player) => {
			if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS) {
				UTB_PlayerController.SetResultLevel(player);
			}
		}));
	}

	void PlaySound(UTB_SoundManager.Sound sound)
	{
		if (FindObjectOfType<UTB_SoundManager>() != null)
		{
			FindObjectOfType<UTB_SoundManager>().Play(sound);
		}
	}

	public void OnContinuePressed()
	{
		PlaySound(UTB_SoundManager.Sound.ButtonPressed);
		UTB_Constants.ComeFrom = UTB_Constants.COME_FROM.MissionContinued;
		UTB_SceneManager.OpenScene(UTB_Constants.SceneNames.MENU);
	}
}
