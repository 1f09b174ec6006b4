/*
 * Drives the slide-in action panel for a placed base item or tank. OpenDialog(unit) caches the
 * unit's UTB_ItemController and info, then shows rush, upgrade or neither. The info, upgrade and
 * replace buttons pass that stored info or controller to their dialogs. OnRushPressed checks gems,
 * sends a rush request that matches the item's timer type and applies the result locally at once.
 * The panel slides between local y -160 and -340 over 0.5 seconds.
 */
using UnityEngine;

public class UTB_ItemPopup : UTB_Dialog
{
    public UTB_ToturiaMyBAse baseTutorial;
	public UnityEngine.UI.Text upgradeCost;
	public UnityEngine.UI.Text RushCost;
	private GameObject ItemInfo;
	private UTB_ItemInfoBO unitInfo;
	public bool IsOpened;


	private bool IsItemUnderTimer;

	public UTB_ItemInfoDialog itemDialog;
	public UTB_ItemUpgradeDialog itemUpgrad;

	public GameObject upgradButton;
	public GameObject RushButton;
	public UTB_ItemController controller;
	public UTB_TankInfoDialog tankDialog;
	public UTB_StoreTanksDialogue tanksDialog;

    private UTB_ToturiaMyBAse Toturial;
    public Color NormalColor;
	public Color NotHaveColor;


    /// <summary>
    /// Finds the UTB_ToturiaMyBAse in the scene on the first call and caches it for later calls.
    /// </summary>
    UTB_ToturiaMyBAse TutotrialObject()
    {
        if (Toturial == null)
        {
            Toturial = FindObjectOfType<UTB_ToturiaMyBAse>();
        }
        return Toturial;

    }
	public void OpenDialog(GameObject unit)
	{
        if(UTB_Constants.Tutorial_Num <= 3)
        {
        }


		controller=unit.GetComponent<UTB_ItemController>();
        ItemInfo = unit;
		unitInfo = unit.GetComponent<UTB_ItemController>().GetItemInfo();
		IsItemUnderTimer = unit.GetComponent<UTB_ItemController>().GetItemTimerState();
		
		// The rush price comes from the timer's Timee. Upgrade is hidden only at max_upgrade_level
		// itself, so with a max of 5, level 5 hides both buttons.
		if(IsItemUnderTimer)
		{
			RushButton.SetActive(true);
			int cost=	UTB_CommonMethods.GetRushCostFromTime(controller.getCurrentTimer().Timee);
			RushCost.text = cost.ToString();
			SetColorAccordingTo(RushCost,cost, UTB_PlayerController.getPlayerInfo().gems);
			upgradButton.SetActive(false);
			
		}
		else if(unitInfo.current_upgrade_level >= unitInfo.max_upgrade_level)
		{
			upgradButton.SetActive(false);
			RushButton.SetActive(false);
		}
		else
		{
			upgradButton.SetActive(true);
			RushButton.SetActive(false);
		}
		// The upgrade cost text and its colour are set in every case, even when the upgrade button
		// is hidden.
		upgradeCost.text = unitInfo.upgrade_cost.ToString();
		SetColorAccordingTo(upgradeCost,unitInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
		OpenDialog();
	}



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
		LeanTween.moveLocal (gameObject, new Vector3 (0, -160, 0), 0.5f);
	}
    
	public void CloseDialog()
	{
        IsOpened = false;
        LeanTween.moveLocal (gameObject, new Vector3 (0, -340, 0), 0.5f);
	}
	public void OnInfoPressed()
	{
		// Tanks get the tank info dialog, and every other item type gets the generic item dialog.
		if (unitInfo.item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
			tankDialog.OpenDialog (unitInfo);
		else
			itemDialog.OpenDialog (unitInfo);
	}
	public void OnUpgradePressed()
	{
		itemUpgrad.OpenDialog (controller);
	}
	public void OnReplacePressed()
	{
		// Opens the tank store with the current inventory list and this item's controller.
		tanksDialog.OpenDialog (UTB_InventoryManager.GetInventoryList (), controller);
	}
	public void OnRushPressed()
	{
		// Affordability is checked against Timee, while the request sends GetCurrentTimerValue.
		if(UTB_PlayerController.getPlayerInfo().gems >= UTB_CommonMethods.GetRushCostFromTime(controller.getCurrentTimer().Timee))
		{
			controller.IsItemUnderTimer = false;
			if (unitInfo.timer_type == UTB_Constants.TIMER_TYPE.Placement.GetHashCode())
            {
                if (UTB_Constants.Tutorial_Num <= 3)
                {
                }

                // A client-side unit stops here after its timer flag is cleared, so no request,
                // analytics, RushSuccess or sound follows.
                if (controller.isClientSideUnit)
                    return;
				controller.GetItemCallManager().RushCall (controller.GetItemCallManager().GetRushRequestBO(unitInfo, UTB_Constants.TIMER_TYPE.Placement,controller.getCurrentTimer().GetCurrentTimerValue())
					,  controller.OnRushItemResponse);
			}
			else if (unitInfo.timer_type == UTB_Constants.TIMER_TYPE.Upgrade.GetHashCode())

				controller.GetItemCallManager().RushCall (controller.GetItemCallManager().GetRushRequestBO(unitInfo, UTB_Constants.TIMER_TYPE.Upgrade,controller.getCurrentTimer().GetCurrentTimerValue())
					,  controller.OnRushItemResponse);
			else if (unitInfo.timer_type ==UTB_Constants.TIMER_TYPE.Recovery.GetHashCode())

				controller.GetItemCallManager().RushCall(controller.GetItemCallManager().GetRushRequestBO(unitInfo, UTB_Constants.TIMER_TYPE.Recovery,controller.getCurrentTimer().GetCurrentTimerValue())
					,  controller.OnRushItemResponse);

            // The event joins the name and the next level with no separator. For example, a
            // level-2 item named Tower logs Rush:Tower3:Y.
            UTB_GAController.DesignEvent("Rush:" + unitInfo.name + (unitInfo.current_upgrade_level + 1) + ":Y");
			// An upgrade rush passes the next level's info; placement and repair keep the current one.
			controller.RushSuccess(unitInfo.timer_type == UTB_Constants.TIMER_TYPE.Upgrade.GetHashCode() ? unitInfo.next_unit_info : unitInfo);

			FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TowerConstrucionEnd);
        }
        else
		{
            // When gems are short, the rush tag is kept in TempData and the in-app screen opens.
            UTB_GAController.TempData=string.Empty;
            UTB_GAController.TempData = "Rush:"+ unitInfo.name + (unitInfo.current_upgrade_level + 1);
            UTB_PlayerController.getHud().OnInappscreenPressed();
        }
	}
}
