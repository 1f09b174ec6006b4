/*
 * Upgrade dialog for a single map unit, shown with an upgrade panel or, while the unit's upgrade
 * timer runs, a rush panel with a live countdown. OpenDialog(GameObject) stores the unit's
 * controller before the rest runs, since every step reads it. Upgrading checks HQ level, cash,
 * item count and level cap, spends cash locally, starts the timer and applies the next level's
 * info at once; rushing checks gems against the remaining time. Closing writes the countdown back
 * to the unit's timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_ItemDialog : UTB_Dialog {

	private bool istimer;
    private UTB_ItemController unitConroller;

    public GameObject unitUpgrade;
    public GameObject unitRush;

    public Text Unitupgrade_level;
    public Text UnitAttack;
    public Text Unithealth;
    public Text UnitCost;
    public Text UnitRushFactor;
    public Text UnitName;
    public Text UnitTimer;

    public float Updatedtime;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (istimer)
        {
            Updatedtime -= Time.deltaTime;


            // E.g. 61.5 remaining seconds shows as "01 : 01 : 050".
            float minutes = Mathf.Floor(Updatedtime / 60);
            float seconds = Mathf.Floor(Updatedtime % 60);
            float fraction = (Updatedtime * 100) % 100;

            UnitTimer.text = string.Format("{0:00} : {1:00} : {2:000}", minutes, seconds, fraction);
        }

        // Checked every frame; below zero the countdown stops and the text keeps its last value.
        if (Updatedtime < 0)
        {
            istimer = false;
        }




    }
    public void CloseDialog()
    {
        base.CloseDialog();
        // The countdown is written back to the unit's timer, which a reopen continues from; the
        // upgrade time stays the full duration.
        unitConroller.getItemTimer().Timee = Updatedtime;
        this.gameObject.SetActive(false);
        UTB_Constants.isDailogueOpen = false;
        UTB_Constants.isDailogue = true;
    }

    public void OpenDialog()
    {
        base.OpenDialog();
        UTB_Constants.isDailogue = false;
        SetDialogInfo(unitConroller.GetItemInfo());
    }
    private void SetDialogInfo(UTB_ItemInfoBO unitInfo)
    {
        if (!unitConroller.getItemTimer().isTimerStart)
        {
            unitUpgrade.SetActive(true);
            unitRush.SetActive(false);
        }
        else
        {
            unitUpgrade.SetActive(false);
            unitRush.SetActive(true);
        }

        Unitupgrade_level.text = unitInfo.current_upgrade_level.ToString();

        UnitAttack.text = unitInfo.attack.ToString();

        Unithealth.text = unitInfo.current_health.ToString();

        UnitCost.text = unitInfo.upgrade_cost.ToString();

        UnitRushFactor.text = unitInfo.rush_multiplying_factor.ToString();

        UnitName.text = unitInfo.name.ToString();

        // When the timer runs, the countdown resumes from its saved value; otherwise Updatedtime
        // keeps whatever it held before.
        if (unitConroller.getItemTimer().isTimerStart)
        {
            Updatedtime = unitConroller.getItemTimer().Timee;
			
            UnitTimer.text = Updatedtime + string.Empty;
			istimer=true;
			
        }
    }

    public void OnUpgradeClick()
    {
       
        

        UTB_PlayerInfoBO player = UTB_PlayerController.getPlayerInfo();
        UTB_ItemInfoBO iteminfo = unitConroller.GetItemInfo();
        // Four checks must pass in order: HQ level high enough, enough cash, fewer items of this
        // kind than the maximum, and a level below the unit's cap. Any failure leaves everything
        // unchanged.
        if (unitConroller.GetItemInfo().required_hq_level_to_upgrade <= player.hq_level)
        {
            if (unitConroller.GetItemInfo().upgrade_cost <= player.current_cash)
            {

                int maxitem = UTB_PlayerController.GetMaxCountFromItemMetaId(iteminfo.store_meta_id);
                int UserItemcount = UTB_PlayerController.GetUserItemCountFromItemMetaId(iteminfo.store_meta_id);
                if (UserItemcount < maxitem)
                {
                    if (unitConroller.GetItemInfo().current_upgrade_level < unitConroller.GetItemInfo().max_upgrade_level)
                    {
                        player.current_cash = player.current_cash - (int)unitConroller.GetItemInfo().upgrade_cost;
                        FindObjectOfType<UTB_BaseController>().getHud().UpdateCash(player.current_cash, player.max_cash);

                        unitUpgrade.SetActive(false);
                        unitRush.SetActive(true);

                        unitConroller.setTimer(unitConroller.GetItemInfo().upgrade_time, upgraded);
                        // The countdown starts from whatever setTimer stored in the unit's timer.
                        Updatedtime = unitConroller.getItemTimer().Timee;
						istimer = true;
                        unitConroller.GetItemCallManager().UpgradeItemCall(unitConroller.GetItemCallManager().getUpgradeItemData(false, iteminfo), unitConroller.OnUpgradeItemResponse);
                        // The next level's info is applied locally right after the upgrade call is
                        // sent.
                        unitConroller.UpgradeItemSuccess(iteminfo.next_unit_info);
                        unitConroller.isupgradeItemFirstCall = true;

                    }
                }
            }
        }
    }
    public void OnRushClick()
    {
        UTB_PlayerInfoBO player = UTB_PlayerController.getPlayerInfo();
        // The gems go once the server answers the rush call.
        if (player.gems >= UTB_CommonMethods.GetRushCostFromTime(Updatedtime))
        {
            unitConroller.getItemTimer().isTimerStart = false;
            unitConroller.GetItemCallManager().RushCall(unitConroller.GetItemCallManager().GetRushRequestBO(unitConroller.GetItemInfo(), UTB_Constants.TIMER_TYPE.Upgrade, Updatedtime), unitConroller.OnRushItemResponse);
            // RushSuccess applies the next level's info, then upgraded swaps the panels back and
            // closes.
            unitConroller.RushSuccess(unitConroller.GetItemInfo().next_unit_info);
            upgraded();
        }
        

    }

    /// <summary>
    /// Also passed to setTimer as the completion callback, so a finished upgrade resets the panels
    /// and closes the dialog.
    /// </summary>
    void upgraded()
    {
        unitUpgrade.SetActive(true);
        unitRush.SetActive(false);
        CloseDialog();
    }

    public void OpenDialog(GameObject unit)
    {
        this.gameObject.SetActive(true);    
        // The controller must be set before OpenDialog(), which reads it.
        unitConroller = unit.GetComponent<UTB_ItemController>();
        OpenDialog();
    }
}
