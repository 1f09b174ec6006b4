/*
 * Shows an item's current stats next to the gain from its next level, the upgrade cost coloured by
 * affordability, and the upgrade time, and it runs the upgrade purchase. OpenDialog(controller)
 * stores the UTB_ItemController that both setState and OnUpgradeClick read. setState gates the
 * upgrade button on the player's HQ level, then fills the fields for the item's kind, with each
 * "next" value worked out as next_unit_info minus the current value. OnUpgradeClick checks HQ
 * level, cash and max level in that order. On success it takes the cost off the player's cash,
 * closes the dialog, sends the upgrade call and applies the next level's info through the
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class UTB_ItemUpgradeDialog : UTB_Dialog {
	
	
	public Text AttackValue;     
	public Text AttackValueNext;
	public Text ArmorValue;      
	public Text ArmorValueNext;
	public Text firerate;
	public Text firerateNext;
	public Text FreezeTime;
	public Text FreezeTimeNext;
	public Text reloadTime;
	public Text reloadTimeNext;
	public Text reArmCost;
	public Text reArmCostNext;
	/// <summary>
	/// upgradeCost is filled in every branch of setState; upgradeCost1 is written only when the HQ
	/// level is too low and the disabled button is shown.
	/// </summary>
	public Text upgradeCost;
	public Text upgradeCost1;
	public Text time;
	public Text currentlevel;
	public Image image;
	public GameObject Firerateobject;
	public GameObject FreezeObject;
	public GameObject reloadobject;
	public GameObject rearmObject;
	public GameObject armorObject;
	public GameObject AttackObject;
	/// <summary>
	/// Shown together with the red banner in place of UpgradeButton when the HQ level is below
	/// required_hq_level_to_upgrade.
	/// </summary>
	public GameObject DibaleUpgradeButton;
	public GameObject UpgradeButton;
	public GameObject red;

    public Text HQLevel;

	/// <summary>
	/// Set by OpenDialog(controller) before setState runs; setState and OnUpgradeClick both call
	/// controller.GetItemInfo(), so they need it assigned.
	/// </summary>
	public UTB_ItemController controller;

	public Color NormalColor;
	public Color NotHaveColor;


	public void OpenDialog(){
		base.OpenDialog();
	}

	/// <summary>
	/// Buys the upgrade only when the HQ level meets required_hq_level_to_upgrade, current_cash
	/// covers upgrade_cost, and current_upgrade_level is below max_upgrade_level. If the HQ level
	/// or the max-level check fails, nothing happens and the dialog stays open.
	/// </summary>
	public void OnUpgradeClick(){
		UTB_PlayerController.getHud ().OnButtonPressedSound ();
		UTB_PlayerInfoBO playerInfo  = UTB_PlayerController.getPlayerInfo ();
        

        if (controller.GetItemInfo ().required_hq_level_to_upgrade <= playerInfo.hq_level) {
				if (controller.GetItemInfo ().upgrade_cost <= playerInfo.current_cash) {
					
					if (controller.GetItemInfo ().current_upgrade_level < controller.GetItemInfo ().max_upgrade_level) {
						// The cash is reduced on the local player info and pushed to the HUD right
						// away; for example 1200 cash minus a cost of 500 leaves 700 shown.
						playerInfo.current_cash = playerInfo.current_cash - (int)(controller.GetItemInfo ().upgrade_cost);
						FindObjectOfType<UTB_BaseController> ().getHud ().UpdateCash (playerInfo.current_cash, playerInfo.max_cash);


						CloseDialog ();
						
						// Sends the upgrade request, with data built by getUpgradeItemData(false,
						// info) and OnUpgradeItemResponse as its callback. Within this method,
						// UpgradeItemSuccess is applied right after with next_unit_info; nothing
						// here waits for the response.
						controller.GetItemCallManager ().UpgradeItemCall (controller.GetItemCallManager ().getUpgradeItemData (false, controller.GetItemInfo ()), controller.OnUpgradeItemResponse);
						controller.UpgradeItemSuccess (controller.GetItemInfo ().next_unit_info);
						controller.isupgradeItemFirstCall = true;

						// GetItemInfo() is read again after UpgradeItemSuccess, so the name and
						// level come from whatever that call left. The level plus one is appended
						// with no separator: level 2 gives the item name followed by "3".
						UTB_GAController.DesignEvent ("Upgrade:" + controller.GetItemInfo ().name + (controller.GetItemInfo ().current_upgrade_level + 1));
					
					} else {

					}
				} else {
					// With too little cash, the same "Upgrade:" string is kept in
					// UTB_GAController.TempData and the dialog is closed without any charge.
					UTB_GAController.TempData = string.Empty;
					UTB_GAController.TempData = "Upgrade:" + controller.GetItemInfo ().name + (controller.GetItemInfo ().current_upgrade_level + 1);

					int cashneeded = (int)(controller.GetItemInfo().upgrade_cost - playerInfo.current_cash);
				

					CloseDialog ();

				}

		} else {
		

		}

	}


	/// <summary>
	/// The controller is stored before setState, because setState reads it for the HQ requirement;
	/// the panel is active before its fields are written.
	/// </summary>
	public void OpenDialog(UTB_ItemController controller){
		this.controller = controller;
		UTB_ItemInfoBO tankInfo = controller.GetItemInfo ();
		this.gameObject.SetActive (true);
		setState (tankInfo);
		OpenDialog ();
	}

	/// <summary>
	/// Paints t white when reqCost is at most CurrentValue, and red otherwise: a cost of 500 with
	/// 400 cash shows red, and with exactly 500 it shows white.
	/// </summary>
	public void SetColorAccordingTo(Text t,float reqCost,float CurrentValue)
	{
		if(reqCost <= CurrentValue)
			t.color = Color.white;
		else
			t.color = Color.red;
	}

	public void setState(UTB_ItemInfoBO tankInfo){

		//Set the values
		UTB_PlayerInfoBO playerInfo = UTB_PlayerController.getPlayerInfo ();
		// Too low an HQ level shows the red banner with the required level and swaps in the
		// disabled button. Otherwise both are reset, because the same dialog object is reused
		// between items.
		if (controller.GetItemInfo ().required_hq_level_to_upgrade > playerInfo.hq_level) {
				red.SetActive (true);
			HQLevel.text = "YOU NEED TO UPGRADE YOUR HEADQUARTER TO LEVEL " + controller.GetItemInfo ().required_hq_level_to_upgrade.ToString() + " !";
				DibaleUpgradeButton.SetActive (true);
				UpgradeButton.SetActive (false);
				upgradeCost1.text = "" + tankInfo.upgrade_cost;
			} else {
				red.SetActive (false);
				DibaleUpgradeButton.SetActive (false);
				UpgradeButton.SetActive (true);
			}

	
				
		// Shows the level being bought: a current level of 2 displays "( 3 )".
		currentlevel.text = "( " + (tankInfo.current_upgrade_level+1) + " )";
		int level = tankInfo.current_upgrade_level;
		// MINE items load no sprite and show gains for attack, rearm_cost and max_health.
		if(tankInfo.item_sub_type == 1 && tankInfo.item_type == (int)UTB_Constants.ITEM_TYPE.MINE)
		{
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			// Each gain is the next level's value minus the current one: attack 10 with a next
			// attack of 14 shows " + 4".
			string attack = "" + (tankInfo.next_unit_info.attack - tankInfo.attack);
			AttackValueNext.text =  " + " + attack.ToString();
			
			string armorCost = "" + (tankInfo.next_unit_info.rearm_cost - tankInfo.rearm_cost);
			reArmCostNext.text =  " + " +armorCost.ToString();
			ArmorValueNext.text =  " + " + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			reArmCost.text = "" + tankInfo.rearm_cost;
			rearmObject.SetActive (true);
			armorObject.SetActive (true);

		}
		else if(tankInfo.item_sub_type == 2 &&tankInfo.item_type == (int)UTB_Constants.ITEM_TYPE.MINE)
		{
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			string attack = "" + (tankInfo.next_unit_info.attack - tankInfo.attack);
			AttackValueNext.text =  " + " + attack.ToString();
			
			string armorCost = "" + (tankInfo.next_unit_info.rearm_cost - tankInfo.rearm_cost);
			reArmCostNext.text =  " + " +armorCost.ToString();
			ArmorValueNext.text =  " + " + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			reArmCost.text = "" + tankInfo.rearm_cost;
			rearmObject.SetActive (true);
			armorObject.SetActive (true);
		}
		// This chain runs even after a MINE branch matched, and sub types 3 to 7 are tested
		// without item_type.
		if(tankInfo.item_sub_type == 1 &&tankInfo.item_type == (int)UTB_Constants.ITEM_TYPE.TOWER)
		{
			// The sprite is taken from the next level: current level 2 loads "rokectPod/3",
			// "cannon/3" and so on.
			level++;
			
			image.overrideSprite = Resources.Load<Sprite>("cannon/"+ level );
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			string attack = "" + (tankInfo.next_unit_info.attack - tankInfo.attack);
			AttackValueNext.text =  " + " + attack.ToString();
			
			string armor = "" + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			ArmorValueNext.text =  " + " +armor.ToString();
			
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);

		}
		else if(tankInfo.item_sub_type == 2 &&tankInfo.item_type == (int)UTB_Constants.ITEM_TYPE.TOWER)
		{
			level++;
			
			image.overrideSprite = Resources.Load<Sprite>("rokectPod/"+ level );
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			string attack = "" + (tankInfo.next_unit_info.attack - tankInfo.attack);
			AttackValueNext.text =  " + " + attack.ToString();
			
			string armor = "" + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			ArmorValueNext.text =  " + " +armor.ToString();

			// Fire rate is shown as a drop, current minus next, formatted to one decimal in the
			// current culture: 1.5 going to 1.2 shows " - 0.3sec".
			float fireRateDrop = (tankInfo.fire_rate - tankInfo.next_unit_info.fire_rate);
			String fireRateDropText = string.Format("{0:0.0}", fireRateDrop);
			firerateNext.text = "" + " - "  + fireRateDropText +"sec";
			
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			firerate.text = "" + tankInfo.fire_rate;
			Firerateobject.SetActive (true);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);




		}
		else if(tankInfo.item_sub_type == 3)
		{
			level++;
			
			image.overrideSprite = Resources.Load<Sprite>("artillery/"+ level );
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			string attack = "" + (tankInfo.next_unit_info.attack - tankInfo.attack);
			AttackValueNext.text =  " + " + attack.ToString();
			
			string armor = "" + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			ArmorValueNext.text =  " + " +armor.ToString();
			
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);

		}
		else if(tankInfo.item_sub_type == 4)
		{
			// For the stun gun, the gains shown are freeze time, max_health and reload_time
			// instead of attack.
			level++;
			
			image.overrideSprite = Resources.Load<Sprite>("stunGun/"+ level );
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			string attack = "" + (tankInfo.next_unit_info.upgrade_freez_time - tankInfo.upgrade_freez_time);
			FreezeTimeNext.text =  " + " + attack.ToString();
			
			string armor = "" + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			ArmorValueNext.text =  " + " +armor.ToString();
			
			string reload = "" + (tankInfo.next_unit_info.reload_time - tankInfo.reload_time);
			reloadTimeNext.text =  " + " +reload.ToString();
			
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			FreezeTime.text = "" + tankInfo.upgrade_freez_time;
			reloadTime.text = "" + tankInfo.reload_time;
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (true);
			reloadobject.SetActive (true);
			armorObject.SetActive (true);
			// Only this branch hides the attack row; CloseDialog turns it back on so the next item
			// opened starts with it visible.
			AttackObject.SetActive (false);
		}
		else if(tankInfo.item_sub_type == 5)
		{
			level++;
			
			image.overrideSprite = Resources.Load<Sprite>("tesla/"+ level );
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			string attack = "" + (tankInfo.next_unit_info.attack - tankInfo.attack);
			AttackValueNext.text =  " + " + attack.ToString();
			
			string armor = "" + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			ArmorValueNext.text =  " + " +armor.ToString();
			
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
		}
		else if(tankInfo.item_sub_type == 6)
		{
			level++;
			
			image.overrideSprite = Resources.Load<Sprite>("miniRocket/"+ level );
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			string attack = "" + (tankInfo.next_unit_info.attack - tankInfo.attack);
			AttackValueNext.text =  " + " + attack.ToString();
			
			string armor = "" + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			ArmorValueNext.text =  " + " +armor.ToString();
			
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
		}
		else if(tankInfo.item_sub_type == 7)
		{
			level++;
			
			image.overrideSprite = Resources.Load<Sprite>("laser/"+ level );
			upgradeCost.text = "" + tankInfo.upgrade_cost;
			SetColorAccordingTo(upgradeCost,tankInfo.upgrade_cost,UTB_PlayerController.getPlayerInfo().current_cash);
			time.text = UTB_CommonMethods.GetTimeFromSecends(tankInfo.upgrade_time);
			string attack = "" + (tankInfo.next_unit_info.attack - tankInfo.attack);
			AttackValueNext.text =  " + " + attack.ToString();
			
			string armor = "" + (tankInfo.next_unit_info.max_health - tankInfo.max_health);
			ArmorValueNext.text =  " + " +armor.ToString();
			
			
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
		}
	}
	
	/// <summary>
	/// Resets the rows setState may have switched, with AttackObject set back to shown, before the
	/// base close and deactivating the panel.
	/// </summary>
	public void CloseDialog(){
		Firerateobject.SetActive (false);
		FreezeObject.SetActive (false);
		reloadobject.SetActive (false);
		rearmObject.SetActive (false);
		armorObject.SetActive (false);
		AttackObject.SetActive (true);
		base.CloseDialog ();
		this.gameObject.SetActive (false);
	}



}
