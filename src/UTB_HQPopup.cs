/*
 * Drives the slide-in action panel for the player's HQ. OpenDialog(hq) stores the HQ's info and
 * controller and shows a rush button, an upgrade button or neither. The info and upgrade buttons
 * pass that stored data to their dialogs, and OnRushPressed spends gems through the HQ call
 * manager. OpenDialog(hq) must run before any button handler, because the handlers read the stored
 * HQInfo and controller.
 */
using UnityEngine;

public class UTB_HQPopup : UTB_Dialog
{
    public UnityEngine.UI.Text upgradeCost;
    public UnityEngine.UI.Text RushCost;
    public GameObject ItemInfo;
    UTB_HQInfoBO HQInfo;
    public bool IsOpened;

    public UTB_HQinfoDialog hqinfo;

    public UTB_HQupgradDialog hqDialog;
    UTB_HQController controller;

    bool IsItemUnderTimer;


    public GameObject RushButton;
    public GameObject upgradButton;
    public Color NormalColor;
    public Color NotHaveColor;


    public void OpenDialog(GameObject hq)
    {
        // While the base tutorial has not been shown and the HUD is in tutorial mode, the popup
        // does not open.
        if (!UTB_TutorialPreference.GetHasMyBaseTutorialShown() && UTB_PlayerController.getBaseController().getHud().Istutorial)
            return;
        ItemInfo =hq;
        HQInfo = hq.GetComponent<UTB_HQController>().GetHQInfo();
        controller = hq.GetComponent<UTB_HQController>();
        IsItemUnderTimer  = hq.GetComponent<UTB_HQController>().GetItemTimerState();
        // A running timer shows only the rush button, priced from the timer's current value and
        // coloured against gems. Otherwise the upgrade cost is coloured against cash.
        if(IsItemUnderTimer)
        {
            RushButton.SetActive(true);
            int cost = UTB_CommonMethods.GetRushCostFromTime(controller.getPlacementTimer().GetCurrentTimerValue());
            RushCost.text = cost.ToString();
            SetColorAccordingTo(RushCost, cost, UTB_PlayerController.getPlayerInfo().gems);
            upgradButton.SetActive(false);
        }
        else if (HQInfo.current_upgrade_level >= HQInfo.max_upgrade_level - 1)
        {
            upgradButton.SetActive(false);
            RushButton.SetActive(false);
        }
        else
        {
            upgradButton.SetActive(true);
            upgradeCost.text = HQInfo.upgrade_cost.ToString();
            SetColorAccordingTo(upgradeCost, HQInfo.upgrade_cost, UTB_PlayerController.getPlayerInfo().current_cash);
            RushButton.SetActive(false);
        }
        OpenDialog();
    }

    /// <summary>
    /// The text is white when affordable, including an exact match, and red otherwise. For example,
    /// a cost of 50 with 40 gems turns red.
    /// </summary>
    public void SetColorAccordingTo(UnityEngine.UI.Text t, float reqCost, float CurrentValue)
    {
        if (reqCost <= CurrentValue)
            t.color = Color.white;
        else
            t.color = Color.red;
    }

    public void OpenDialog()
    {
        IsOpened = true;
        // The panel slides to local y -160 to show and to -340 to hide, each over 0.5 seconds.
        // IsOpened records which of the two it is in.
        LeanTween.moveLocalY(gameObject, -160, 0.5f);
    }
    public void CloseDialog()
    {
        IsOpened = false;
        LeanTween.moveLocal(gameObject, new Vector3(0, -340, 0), 0.5f);
    }
    public void OnInfoPressed()
    {
        hqinfo.OpenDialog(HQInfo);

    }
    public void OnUpgradePressed()
    {
        hqDialog.OpenDialog(controller);
    }
    public void OnRushPressed()
    {
        // The cost is recomputed from the timer when the button is pressed, so it can differ from
        // the price shown when the popup opened.
        if(UTB_PlayerController.getPlayerInfo().gems >= UTB_CommonMethods.GetRushCostFromTime(controller.getPlacementTimer().GetCurrentTimerValue()))
             {
            controller.IsItemUnderTimer = false;
            // The rush request matches the HQ's timer type. RushSuccess and the sound then run at
            // once, without waiting for OnRushItemResponse.
            if (HQInfo.timer_type == UTB_Constants.TIMER_TYPE.Placement.GetHashCode())
           
				controller.GetHQCallManager().RushCall (controller.GetHQCallManager().GetRushRequestBO(HQInfo, UTB_Constants.TIMER_TYPE.Placement,controller.getPlacementTimer().GetCurrentTimerValue())
                    , controller.OnRushItemResponse);
            else if (HQInfo.timer_type == UTB_Constants.TIMER_TYPE.Upgrade.GetHashCode())

				controller.GetHQCallManager().RushCall (controller.GetHQCallManager().GetRushRequestBO(HQInfo, UTB_Constants.TIMER_TYPE.Upgrade,controller.getPlacementTimer().GetCurrentTimerValue())
                    , controller.OnRushItemResponse);
            else if (HQInfo.timer_type == UTB_Constants.TIMER_TYPE.Recovery.GetHashCode())

				controller.GetHQCallManager().RushCall (controller.GetHQCallManager().GetRushRequestBO(HQInfo, UTB_Constants.TIMER_TYPE.Recovery,controller.getPlacementTimer().GetCurrentTimerValue())
                    , controller.OnRushItemResponse);

            UTB_GAController.DesignEvent("Rush:HQ:" + (HQInfo.current_upgrade_level +1) + ":Y");

            controller.RushSuccess(HQInfo);

            FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TowerUpgradtionEnd);
        }
        else
        {
            // When gems are short, the rush tag is stored in TempData and the in-app screen opens.
            UTB_GAController.TempData=string.Empty;
            UTB_GAController.TempData = "Rush:HQ:" + (HQInfo.current_upgrade_level+1);
            UTB_PlayerController.getHud().OnInappscreenPressed();
        }
    }
}
