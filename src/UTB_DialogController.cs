/*
 * Shows and hides the message box, setting UTB_Constants.isDailogueOpen to match, and passes a
 * given controller on to the daily-mission dialog being opened.
 */
using UnityEngine;
using UnityEngine.UI;

// Opens the shared dialogs: the message box with its OK button and the daily-mission dialogs.
public class UTB_DialogController : MonoBehaviour
{
	public GameObject MessageBox;
	public Text MessageText;
	public TS_DMRandomizerDialog DMRandomizerDialog;
	public TS_DailyMissionDialog DailyMissionDialog;

	/// <summary>
	/// A second call while the box is open just replaces its text.
	/// </summary>
	public void showMsg(string msg)
	{
		MessageText.text = msg;
		MessageBox.SetActive(true);
		UTB_Constants.isDailogueOpen = true;
	}

	public void OnMsgOkPressed()
	{
		MessageBox.SetActive(false);
		UTB_Constants.isDailogueOpen = false;
	}

	public void OpenDailyMissionDialog(TS_DMRandomizerController controller)
	{
		DMRandomizerDialog.OpenDialog(controller);
	}

	public void OpenDailyMissionCongratsDialog(TS_DailyMissionsController controller)
	{
		DailyMissionDialog.OpenCongratsDialog(controller);
	}
}
