/*
 * Previews the next HQ level: its picture, upgrade cost coloured by affordability, upgrade time,
 * the current energy cap, income and cash cap with their gains, and a scrolling row of items it
 * unlocks. OpenDialog(UTB_HQController) stores the controller, fills the view and opens; the
 * upgrade button then spends cash and sends the upgrade call, or stores a tag and closes when cash
 * is short.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UTB_HQupgradDialog :UTB_Dialog {

    public Text level;

    public Text AttackValue;
    public Text AttackValueNext;
    public Text ArmorValue;
    public Text ArmorValueNext;
    public Text firerate;
    public Text firerateNext;

    public Text upgradeCost;
    public Text time;

    public Text Attackcost;
    public Text AttackcostNext;
    public Text DefenseTancks;
    public Text DefenseTanksNext;
    //for content size
    public  Image image;
    public GameObject content;
    private Vector3 itemposition;
    public float PanelWidth;
    public float margen;

    // for referance of hq controller to upgrade
    private UTB_HQController controller;


    //for next unlock items
    private List<UTB_UnlockedItemBO> UnlockItems;

    public Color NormalColor;
    public Color NotHaveColor;



    public void OpenDialog()
    {
        base.OpenDialog();
    }

    public void OnUpgradeClick()
    {
        UTB_PlayerController.getHud().OnButtonPressedSound();
        UTB_PlayerInfoBO mPlayer = UTB_PlayerController.getPlayerInfo();
        // Cash is checked and deducted locally before the server call.
        if (mPlayer.current_cash >= controller.GetHQInfo().upgrade_cost)
        {
            if (controller.GetHQInfo().max_upgrade_level > controller.GetHQInfo().current_upgrade_level)
            {
                mPlayer.current_cash = mPlayer.current_cash - (int)controller.GetHQInfo().upgrade_cost;
                FindObjectOfType<UTB_BaseController>().getHud().UpdateCash(mPlayer.current_cash, mPlayer.max_cash);
                CloseDialog();
                controller.GetHQCallManager().UpgradeItemCall(
                    controller.GetHQCallManager().getUpgradeHQData(false,
                    controller.GetHQInfo()), controller.OnUpgradeHQResponse);
                // The event names the level being reached, e.g. from level 4 it logs
                // "Upgrade::HQ5:Y".
                UTB_GAController.DesignEvent("Upgrade::HQ" + (controller.GetHQInfo().current_upgrade_level + 1) + ":Y");
            }
        }
        else
        {
            // Reached only when cash is short; a tag for the wanted level is kept in TempData
            // before closing. With enough cash at the maximum level the click does nothing and the
            // dialog stays open.
            UTB_GAController.TempData = string.Empty;
            UTB_GAController.TempData = "Upgrade::HQ" + (controller.GetHQInfo().current_upgrade_level + 1);
            CloseDialog();
        }
    }
    public void OpenDialog(UTB_HQController controller)
    {
        this.controller = controller;
        UTB_HQInfoBO HQInfo = controller.GetHQInfo();
        this.gameObject.SetActive(true);
        
        setState(HQInfo);

        OpenDialog();
    }

    public void setState(UTB_HQInfoBO HQInfo)
    {
        // Everything shown is for the next level; e.g. current level 2 loads "HQ/3" and shows "
        // (3)".
        int nextLevel = HQInfo.current_upgrade_level;
        nextLevel += 1;
        image.overrideSprite = Resources.Load<Sprite>("HQ/"+ nextLevel);

        level.text = " ("+(HQInfo.current_upgrade_level+1).ToString()+")";

        upgradeCost.text = HQInfo.upgrade_cost.ToString();

        SetColorAccordingTo(upgradeCost, HQInfo.upgrade_cost, UTB_PlayerController.getPlayerInfo().current_cash);

        time.text = UTB_CommonMethods.GetTimeFromSecends(HQInfo.upgrade_time);

        AttackValue.text = HQInfo.max_energy_capacity.ToString();

        ArmorValue.text = HQInfo.income_per_hour.ToString();

        firerate.text = HQInfo.max_cash_capacity.ToString();

        // Gains are next-level minus current values; e.g. an energy cap of 100 going to 150 shows
        // " + 50".
        string energyDiff = (HQInfo.next_hq_info.max_energy_capacity - HQInfo.max_energy_capacity).ToString();

        AttackValueNext.text = " + "+ energyDiff;

        string incomeDiff = (HQInfo.next_hq_info.income_per_hour - HQInfo.income_per_hour).ToString();

        ArmorValueNext.text = " + "+ incomeDiff;

        string cashCapacityDiff = (HQInfo.next_hq_info.max_cash_capacity - HQInfo.max_cash_capacity).ToString();

        firerateNext.text = " + "+ cashCapacityDiff;

        //setting item for unlocked items
        UnlockItems = HQInfo.next_unlock_items;
        // The previous preview's items go first, also when this level unlocks none.
        ClearParent();
        if (HQInfo.next_unlock_items != null && HQInfo.next_unlock_items.Count >0) {
            // Row width comes from the item count; items start 50 units right of the left edge and
            // sit 90 apart, so with width 400 they sit at x = -150, -60, 30 and so on.
            float width = Scroller.getScollerWidth(HQInfo.next_unlock_items.Count, PanelWidth, margen);
            RectTransform pannelRect = content.transform.GetComponent<RectTransform>();
            pannelRect.sizeDelta = new Vector2(width, pannelRect.sizeDelta.y);

            float posX = (width / 2 * -1) + 50;
            itemposition = new Vector3(posX, 0, 0);

            foreach (UTB_UnlockedItemBO item in UnlockItems)
            {
                // Each unlock entry is a new instance of the UnlockItems resource, parented
                // without keeping its world position.
                GameObject unlockItem = Instantiate(Resources.Load("UnlockItems", typeof(GameObject))) as GameObject;
                unlockItem.transform.SetParent(content.transform, false);

                unlockItem.transform.localPosition = itemposition;
                itemposition.x = itemposition.x + 90;
                unlockItem.transform.localScale = new Vector3(1, 1, 1);

                unlockItem.GetComponent<UTB_UnlockItemUI>().SetState(item);
            }
        }
    }
  
  public void ClearParent()
    {
        int childCount = content.transform.childCount;

        // Destroy only takes effect at the end of the frame, so every child index stays valid
        // during the loop.
        for (int i = childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(content.transform.GetChild(i).gameObject);
        }

    }
  

    public void CloseDialog()
    {
        base.CloseDialog();
        this.gameObject.SetActive(false);
    }

    public void SetColorAccordingTo(Text t, float reqCost, float CurrentValue)
    {
        // Equal cost counts as affordable and turns white; only a shortfall turns red.
        if (reqCost <= CurrentValue)
        {
            t.color = Color.white;
           
        }
        else
        {
            t.color = Color.red;
        }
    }
}
