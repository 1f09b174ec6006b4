/*
 * Shows an HQ's upgrade details with either an upgrade panel or, while the HQ's upgrade timer
 * runs, a rush panel with a live countdown. OpenDialog(GameObject) must run first, since every
 * other path reads the HQ controller it stores. Upgrading spends cash locally, starts the HQ timer
 * and sends an upgrade call; rushing checks gems against the remaining time, sends a rush call and
 * ends the upgrade at once. Closing saves the countdown back into the HQ's timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_HQUpgradeDialogue : UTB_Dialog {


    public Text HQName;
    public Text CurrentLevel;

    public Text maxCashCap;
    public Text maxEnergyCap;

    public Text upgradeCost;
    public Text timer;
    public Text rush;
    public Text upgradeTime;
	public bool istimer;
    float time;
    public GameObject HQUgrade;
    public GameObject unitRush;

    GameObject HQInfo;


 
    public UTB_HQController HQConroller;


    

    // Use this for initialization
    void Start () {
     
	
	}
	

	// Update is called once per frame
	void Update () {

        if (istimer)
        {
            // Counts down only while open; the remaining time is written back to the HQ's timer on
            // close.
            time -= Time.deltaTime;


            // Splits the remaining seconds into minutes, seconds and hundredths; e.g. 125.37 shows
            // as "02 : 05 : 037".
            float minutes = Mathf.Floor(time / 60);
            float seconds = Mathf.Floor(time % 60);
            float fraction = (time * 100) % 100;

            timer.text = string.Format("{0:00} : {1:00} : {2:000}", minutes, seconds, fraction);
        }

        
        // Checked every frame, so once the countdown drops below zero the display stops updating
        // and keeps its last value.
        if (time < 0)
        {
            istimer = false;
        }
   


    }
   
    public void OpenDialog(GameObject hq)
    {
   
        this.gameObject.SetActive(true);
        HQConroller = hq.GetComponent<UTB_HQController>();


        // Runs after the controller is stored, since SetDialogInfo reads it.
        OpenDialog();
    }

    public void OpenDialog()
    {
        base.OpenDialog();
        UTB_Constants.isDailogue = false;
        SetDialogInfo(HQConroller.GetHQInfo());
    }
    private void SetDialogInfo(UTB_HQInfoBO info)
    {
        
        if (!HQConroller.getItemTimer().isTimerStart)
        {
            HQUgrade.SetActive(true);
            unitRush.SetActive(false);
        }
        else
        {
            HQUgrade.SetActive(false);
            unitRush.SetActive(true);
        }

        HQName.text = info.hq_name.ToString();
       

        CurrentLevel.text = info.current_upgrade_level.ToString();

        upgradeCost.text = info.upgrade_cost.ToString();
        // Starts from the full upgrade time; a running timer overrides it with its saved remaining
        // time below.
        time = info.upgrade_time;
        
        rush.text = info.upgrade_rush_mul_factor.ToString();
        upgradeTime.text = info.upgrade_time.ToString();

        if (HQConroller.getItemTimer().isTimerStart)
        {
           
            time = HQConroller.getItemTimer().Timee;
			
            timer.text = time+string.Empty;
			istimer=true;
			
        }
        
    }
    public void OnUpgradeClick()
    {
        UTB_PlayerInfoBO player = UTB_PlayerController.getPlayerInfo();

       
        if (player.current_cash >= HQConroller.GetHQInfo().upgrade_cost)
        {
            // Needs both enough cash and a level below the maximum; otherwise the click does
            // nothing.
            if (HQConroller.GetHQInfo().max_upgrade_level > HQConroller.GetHQInfo().current_upgrade_level)
            {
                player.current_cash = player.current_cash - (int)HQConroller.GetHQInfo().upgrade_cost;
                FindObjectOfType<UTB_BaseController>().getHud().UpdateCash(player.current_cash, player.max_cash);

                HQUgrade.SetActive(false);
                unitRush.SetActive(true);
				
                // The countdown begins from the full upgrade time set in SetDialogInfo, and
                // Upgraded runs when the HQ timer finishes.
                HQConroller.setTimer(HQConroller.GetHQInfo().upgrade_time, Upgraded);
				istimer = true;
                HQConroller.GetHQCallManager().UpgradeItemCall(HQConroller.GetHQCallManager().getUpgradeHQData(false, HQConroller.GetHQInfo()), HQConroller.OnUpgradeHQResponse);
             
             }
        }
        
    }
    public void CloseDialog()
    {
        base.CloseDialog();
        // Saves the countdown in the HQ's timer so reopening can resume from it; the upgrade time
        // stays the full duration.
        HQConroller.getItemTimer().Timee = time;
        this.gameObject.SetActive(false);
        UTB_Constants.isDailogueOpen = false;
        UTB_Constants.isDailogue = true;
    }


    void Upgraded()
    {
        HQUgrade.SetActive(true);
        unitRush.SetActive(false);
        CloseDialog();
    }
    public void OnRushClick()
    {
        // The rush cost is derived from the remaining countdown time.
        if (UTB_PlayerController.getPlayerInfo().gems >= UTB_CommonMethods.GetRushCostFromTime(time))
        {
            HQConroller.getItemTimer().isTimerStart = false;
            // RushSuccess is applied right after the rush call is sent, then Upgraded restores the
            // upgrade panel and closes.
            HQConroller.GetHQCallManager().RushCall(HQConroller.GetHQCallManager().GetRushRequestBO(HQConroller.GetHQInfo(), UTB_Constants.TIMER_TYPE.Upgrade, time), HQConroller.OnRushItemResponse);
            HQConroller.RushSuccess(HQConroller.GetHQInfo());
            Upgraded();
        }
    }
   
}
