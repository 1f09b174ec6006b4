/*
 * Shows the regular daily mission from TS_DailyMissionsController in a dialog that switches
 * between a detail screen and a congratulations screen. Each opener stores the controller, shows
 * one screen, and fills in the description, remaining time, rewards and achieved count. A positive
 * remaining time starts the controller's timer coroutine, which registers OnTimerFinish, so the
 * dialog closes when the controller's countdown reaches zero. Done closes the dialog and then pays
 * the rewards through UpdateDMRewardAndUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class TS_DailyMissionDialog : TS_Dialog
{

    TS_DailyMissionsController DMController;
	public GameObject MissionDetailScreen;
	public GameObject CongratsScreen;
	public Text DMDetail;
	public Text DMRemainingTime;
	public Text DMRewardSilver;
	public Text DMRewardGold;
	public Text DMCongratsMessage;
	public Text DMAchievedCount;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenDialog(TS_DailyMissionsController cont)
    {
        UTB_GAController.DesignEvent("DailyMission:DailyMission:OpenDialogue");
        OpenDialog();
        DMController = cont;
        gameObject.SetActive(true);
		MissionDetailScreen.SetActive(true);
		CongratsScreen.SetActive(false);
        UpdateDialogDetail();
    }

	public void OpenCongratsDialog(TS_DailyMissionsController cont)
    {
        OpenDialog();
        DMController = cont;
        gameObject.SetActive(true);
        MissionDetailScreen.SetActive(false);
        CongratsScreen.SetActive(true);
        UpdateDialogDetail();
    }

    void UpdateDialogDetail()
    {
        // Assumes a controller with mission info is set, since a null from either one throws here.
        DMDetail.text = DMController.GetDailyMissionInfo().dm_description + "";
        DMRemainingTime.text = DMController.GetDailyMissionInfo().dm_remaining_time + "";
        if (DMController.GetDailyMissionInfo().dm_remaining_time > 0)
        {
            // The text is refreshed about once a second while the controller's RemainingTime stays
            // positive.
            StartCoroutine(DMController.StartTimerUI(DMRemainingTime, OnTimerFinish));
        }
        DMRewardSilver.text = DMController.GetDailyMissionInfo().reward_silver + "";
        DMRewardGold.text = DMController.GetDailyMissionInfo().reward_gold + "";
        // Shows CurrentDMCount, the progress the controller counts locally, not a value from the
        // server response.
        DMAchievedCount.text = DMController.CurrentDMCount + "";
    }

    public void OnTimerFinish()
    {
        CloseDialog();
        StopAllCoroutines();
    }

    /// <summary>
    /// This hides TS_Dialog.CloseDialog rather than overriding it, so a call through a base
    /// reference skips the tween.
    /// </summary>
    public void CloseDialog()
    {
        base.CloseDialog();
		GetComponent<AnimateTweenUsingPositionArray> ().MoveToPostion (1, false, 0);
    }

    public void OnClosePressed()
    {
        UTB_GAController.DesignEvent("DailyMission:DailyMission:OpenDialogue:Cancel");
        CloseDialog();
    }

    public void OnLetsGoPressed()
    {
        UTB_GAController.DesignEvent("DailyMission:DailyMission:OpenDialogue:LetsGo");
        CloseDialog();
    }

    public void OnDonePressed()
    {
        CloseDialog();
		// Rewards come from the same mission info the dialog showed and are paid after it closes.
		DMController.UpdateDMRewardAndUI ();
    }
}
