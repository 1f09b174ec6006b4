/*
 * Tracks a server-issued daily mission across scenes: a single persistent instance fetches it on
 * Awake, counts down its remaining time in Update, counts progress and pays rewards. The fetch
 * callback copies locally saved progress into the response, stores it, starts the timer, shows the
 * menu UI and decodes the target action into three enums. While the timer runs, UpdateDMCount adds
 * progress and CheckDMComplete opens the congratulations dialog and reports completion once the
 * target is reached, but only when a MainMenu is present. The count is mirrored in preferences so
 * it survives restarts.
 */
using System;
using System.Collections;
using UnityEngine;

public class TS_DailyMissionsController : MonoBehaviour
{
    public TS_DailyMissionResponseGO DailyMission;
    public float RemainingTime;
    public bool IsTimerStart;
    /// <summary>
    /// Set by the UI timer coroutine and called once when the countdown reaches zero.
    /// </summary>
    System.Action OnDMTimerFinish;
    /// <summary>
    /// Progress toward dm_target_value, saved to preferences on each change.
    /// </summary>
    public int CurrentDMCount;

    public Constants.DMAction DMTargetAction;
    public Constants.DMAction_Type DMTargetActionType;
    public Constants.DMAction_Using DMTargetActionUsing;

    public static TS_DailyMissionsController Instance;

    void Awake()
    {
        // A second copy destroys itself at once, so scene loads keep the first instance and its
        // running timer.
        if (Instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        Instance = this;
		// Restores saved progress before the server reply arrives.
		CurrentDMCount =  UTB_PreferneceManager.getDMCount();
        if (GetMainMenuScript() != null)
        {
            // Hides the menu entry until a mission with time left is received.
            GetMainMenuScript().DisableDailyMission();
        }
        GetDailyMissionFromServer();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (IsTimerStart)
        {
            // Counts down by frame time; at zero it clamps to 0, stops the timer, hides the menu
            // entry and fires the registered callback.
            RemainingTime -= Time.deltaTime;
            if (RemainingTime <= 0)
            {
                RemainingTime = 0;
                IsTimerStart = false;
                if (GetMainMenuScript() != null)
                {
                    GetMainMenuScript().DisableDailyMission();
                }
                if (OnDMTimerFinish != null)
                {
                    OnDMTimerFinish();
                }
            }
        }
    }

    public void GetDailyMissionFromServer()
    {
        UTB_ServerCallsController.GetDailyMission(
            this,
            (code, message, responseGO) =>
            {
                switch (code)
                {
                    case UTB_ServerConstants.ResponceStatusCodes.SUCCESS:
                        if(responseGO != null)
                        {
                            DailyMissionsResponseHandling(responseGO);
                        }
                        break;
                    case UTB_ServerConstants.ResponceStatusCodes.NO_RESPONSE:
                        break;
                    case UTB_ServerConstants.ResponceStatusCodes.FAILURE:
						// A failed fetch clears saved progress.
						UTB_PreferneceManager.setDMCount(0);
                        break;
                }
            }
        );
    }

    public void OnDailyMissionComplete()
    {
        UTB_ServerCallsController.UpdateDailyMissionStatus(
            this,
            GetDailyMissionInfo().dm_id,
            (code, message) =>
            {
                switch (code)
                {
                    case UTB_ServerConstants.ResponceStatusCodes.SUCCESS:
                        // Saved progress is reset only when the server accepts the completion.
                        UTB_PreferneceManager.setDMCount(0);
                        break;
                    case UTB_ServerConstants.ResponceStatusCodes.NO_RESPONSE:
                        break;
                    case UTB_ServerConstants.ResponceStatusCodes.FAILURE:
                        break;
                }
            }
        );
    }

    public void DailyMissionsResponseHandling(TS_DailyMissionResponseGO res)
    {
        // Replaces the server's achieved value with local progress, and assumes the response has
        // at least one action entry.
        res.TS_DailyMissionAction[0].dm_achieved_value = UTB_PreferneceManager.getDMCount();
        SetDailyMissionInfo(res);
        // Only a positive remaining time starts the countdown and shows the UI; otherwise the
        // timer is stopped.
        if (GetDailyMissionInfo().dm_remaining_time > 0)
        {
            UTB_GAController.DesignEvent("DailyMission:Available");
            IsTimerStart = true;
            RemainingTime = GetDailyMissionInfo().dm_remaining_time;
            if (GetMainMenuScript())
            {
                GetMainMenuScript().EnableDailyMissionsUI(this);
            }
            UpdateDMTargetActionInfo(GetDailyMissionInfo());
        }
        else
        {
            IsTimerStart = false;
            RemainingTime = 0;
        }
    }

    void UpdateDMTargetActionInfo(TS_DailyMissionResponseGO res)
    {
        DMTargetAction = (Constants.DMAction)res.TS_DailyMissionAction[0].dm_action;
        // Action types for every action share one enum laid out in blocks, with offsets 0, 3, 7,
        // 10 and 14 for actions 1 to 5; action 3 with type 2 becomes value 9. Any other action
        // leaves the previous type in place.
        if (res.TS_DailyMissionAction[0].dm_action == 1)
        {
            DMTargetActionType = (Constants.DMAction_Type)(0 + res.TS_DailyMissionAction[0].dm_action_type);
        }
        else if (res.TS_DailyMissionAction[0].dm_action == 2)
        {
            DMTargetActionType = (Constants.DMAction_Type)(3 + res.TS_DailyMissionAction[0].dm_action_type);
        }
        else if (res.TS_DailyMissionAction[0].dm_action == 3)
        {
            DMTargetActionType = (Constants.DMAction_Type)(7 + res.TS_DailyMissionAction[0].dm_action_type);
        }
        else if (res.TS_DailyMissionAction[0].dm_action == 4)
        {
            DMTargetActionType = (Constants.DMAction_Type)(10 + res.TS_DailyMissionAction[0].dm_action_type);
        }
        else if (res.TS_DailyMissionAction[0].dm_action == 5)
        {
            DMTargetActionType = (Constants.DMAction_Type)(14 + res.TS_DailyMissionAction[0].dm_action_type);
        }
        DMTargetActionUsing = (Constants.DMAction_Using)res.TS_DailyMissionAction[0].dm_action_subtype;
    }

    public IEnumerator StartTimerUI(TextMesh textTimer)
    {
        // The loop ends without writing zero, so the text keeps its last shown value.
        while (RemainingTime > 0)
        {
            textTimer.text = UTB_CommonMethods.GetTimeFromSecends(RemainingTime);
            yield return new WaitForSeconds(1f);
        }
    }

    public IEnumerator StartTimerUI(UnityEngine.UI.Text text, System.Action OnTimerFinish)
    {
        // Registers the callback that Update fires at zero, and a later call replaces it.
        OnDMTimerFinish = OnTimerFinish;
        while (RemainingTime > 0)
        {
            text.text = UTB_CommonMethods.GetTimeFromSecends(RemainingTime);
            yield return new WaitForSeconds(1f);
        }
    }

    public void UpdateDMCount(int value)
    {
        // Progress counts only while a mission is running.
        if (IsTimerStart)
        {
			CurrentDMCount += value;
			UTB_PreferneceManager.setDMCount(CurrentDMCount);
            CheckDMComplete();
        }

    }

    public void CheckDMComplete()
    {
        // If no MainMenu is in the scene, nothing changes here, and the check repeats on a later
        // call.
        if (CurrentDMCount >= GetDailyMissionInfo().TS_DailyMissionAction[0].dm_target_value)
        {
            if (GetMainMenuScript() != null)
            {
                GetMainMenuScript().DialogController.OpenDailyMissionCongratsDialog(this);
                OnDailyMissionComplete();
                // Stopping the timer blocks further counting and keeps the dialog from opening
                // again.
                IsTimerStart = false;
                RemainingTime = 0;
            }
        }
    }
    public void UpdateDMRewardAndUI() {
		// Adds silver, gold and XP, then refreshes the menu's cash display, so a MainMenu must
		// exist.
		ServerPreference.AddCash (GetDailyMissionInfo().reward_silver);
		ServerPreference.AddGold (GetDailyMissionInfo().reward_gold);
		ServerPreference.AddXP (GetDailyMissionInfo().reward_xp);
		GetMainMenuScript().reloadCash();
    }

    // Kills in a level are counted there; the congratulations wait for the menu.
    void OnLevelWasLoaded(int level)
    {
        if (IsTimerStart)
        {
            CheckDMComplete();
        }
    }

    void OnDestroy()
    {
        // Only the live instance writes progress; destroyed duplicates return early.
        if (Instance != this)
        {
            return;
        }
        // Keeps progress while a mission runs and clears it otherwise.
        if (IsTimerStart)
        {
            UTB_PreferneceManager.setDMCount(CurrentDMCount);
        }
        else
        {
            UTB_PreferneceManager.setDMCount(0);
        }
    }

    #region Getter Setter and utility methods
    public void SetDailyMissionInfo(TS_DailyMissionResponseGO dm)
    {
        DailyMission = dm;
    }

    public TS_DailyMissionResponseGO GetDailyMissionInfo()
    {
        return DailyMission;
    }

    public MainMenu GetMainMenuScript()
    {
        return FindObjectOfType<MainMenu>();
    }

    #endregion
}
