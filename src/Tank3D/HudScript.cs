using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-level HUD of the mission and battle scenes: enemies destroyed, the player's health and the
/// level's end. In a mission the end goes to UTB_MissionsController, which shows the result.
/// </summary>
public class HudScript : MonoBehaviour {
	public Text EnemyCount;
	public Image EnemyBar;
	public Image HealthBar;
	public GameObject LevelCompletePanel;
	public GameObject GameOverPanel;
	public Text CashText;
	public Text MedalText;
	private bool isLevelOver;

	public void UpdateEnemyCountAndBar(int eliminated, int total)
	{
		EnemyCount.text = eliminated + "/" + total;
		EnemyBar.fillAmount = total > 0 ? (float)eliminated / total : 0;
	}

	public void updateHealthBar(float ratio)
	{
		HealthBar.fillAmount = ratio;
	}

	public void lvlComplete()
	{
		EndLevel(true);
	}

	public void gameOver()
	{
		EndLevel(false);
	}

	void EndLevel(bool won)
	{
		// The level ends once: a win after the player's death, or a second HQ report, changes nothing.
		if (isLevelOver)
		{
			return;
		}
		isLevelOver = true;
		// A daily-mission level won is recorded; TS_DMRandomizerController completes it back in the menu.
		if (won && Application.loadedLevelName.StartsWith("DM"))
		{
			UTB_PreferneceManager.setDMComplete(1);
		}
		UTB_MissionsController mission = FindObjectOfType<UTB_MissionsController>();
		if (mission != null)
		{
			mission.FinishMission(won);
		}
		else
		{
			ShowPanel(won);
		}
	}

	public void BattleComplete(bool won, int cash, int medals)
	{
		isLevelOver = true;
		ShowPanel(won);
		CashText.text = cash + string.Empty;
		MedalText.text = medals + string.Empty;
	}

	// The button of the level-complete and game-over panels: the level's cash is paid and the garage menu
	// opens through the loading scene on its garage view.
	public void OnMenuPressed()
	{
		ServerPreference.AddCash(Constants.currentCash);
		Constants.isComingFromGameplay = true;
		Constants.FromNextOrMenu = true;
		UTB_SceneManager.OpenScene(UTB_Constants.SceneNames.MENU);
	}

	void ShowPanel(bool won)
	{
		LevelCompletePanel.SetActive(won);
		GameOverPanel.SetActive(!won);
	}
}
