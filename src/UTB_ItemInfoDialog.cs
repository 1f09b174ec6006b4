/*
 * Fills a read-only stat panel for one item from a UTB_ItemInfoBO and shows or hides stat rows to
 * match the item's kind. OpenDialog(tankInfo) activates the panel, runs setState to write the
 * texts and pick the rows, then calls UTB_Dialog's OpenDialog. setState chooses its branches from
 * item_type and item_sub_type, and tower-style branches also swap the image for a sprite loaded by
 * level. CloseDialog hides the stat rows (all but AttackObject) and the panel, so the next
 * setState starts from hidden rows and not from the last item's layout.
 */
using UnityEngine;
using UnityEngine.UI;
public class UTB_ItemInfoDialog : UTB_Dialog {


	public Text ItemName;
	public Text AttackValue;
	public Text ArmorValue;
	public Text firerate;
	public Text FreezeTime;
	public Text reloadTime;
	public Text reArmCost;
	public Text CurrentLevel;
	/// <summary>
	/// Row containers that setState switches per item kind; CloseDialog turns all of them off
	/// except AttackObject, which only setState changes.
	/// </summary>
	public GameObject Firerateobject;
	public GameObject FreezeObject;
	public GameObject reloadobject;
	public GameObject rearmObject;
	public GameObject armorObject;
	public GameObject AttackObject;
	public GameObject firerateobjectfix;
	public GameObject freezeobjectfix;
	public GameObject reloadobjectfix;
	public Text fireratefix;
	public Text freezefix;
	public Text reloadfix;

	/// <summary>
	/// Only the sub type 3 to 7 branches and the two TOWER branches set its overrideSprite; the
	/// MINE branches leave it as it was.
	/// </summary>
	public Image image;




	/// <summary>
	/// Forwards to UTB_Dialog's OpenDialog; the overload below calls this after the fields are
	/// filled.
	/// </summary>
	public void OpenDialog(){
		base.OpenDialog();
	}

	/// <summary>
	/// The panel is activated before setState writes to its Text fields and rows, and the base
	/// opening runs last.
	/// </summary>
	public void OpenDialog(UTB_ItemInfoBO tankInfo){
		this.gameObject.SetActive (true);
		setState (tankInfo);
		OpenDialog ();
	}


	/// <summary>
	/// Writes the item's values into the Text fields and switches the row objects for that item
	/// kind; rows a branch does not touch keep the state CloseDialog left them in.
	/// </summary>
	public void setState(UTB_ItemInfoBO tankInfo){

		//set values and setactive


		ItemName.text =  tankInfo.tank_subtype_name.ToString()+" ("+tankInfo.current_upgrade_level+")";
		CurrentLevel.text = "( " + tankInfo.current_upgrade_level + " )";

		// The level is the sprite index below: level 3 loads "cannon/3", "tesla/3" and so on. If
		// no sprite exists at that path, Resources.Load returns null and the override is cleared,
		// so the Image's own sprite shows.
		int level = tankInfo.current_upgrade_level;

		// The two MINE branches do the same work: attack, max_health and rearm_cost, with the
		// rearm, armor and attack rows turned on. They leave the image and the fire-rate, freeze
		// and reload rows as they were.
		if(tankInfo.item_sub_type == 1 && tankInfo.item_type == (int)UTB_Constants.ITEM_TYPE.MINE)
		{
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			reArmCost.text = "" + tankInfo.rearm_cost;
			rearmObject.SetActive (true);
			armorObject.SetActive (true);
			AttackObject.SetActive (true);
		}
		else if(tankInfo.item_sub_type == 2 &&tankInfo.item_type == (int)UTB_Constants.ITEM_TYPE.MINE)
		{
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			reArmCost.text = "" + tankInfo.rearm_cost;
			rearmObject.SetActive (true);
			armorObject.SetActive (true);
			AttackObject.SetActive (true);
		}

		// This chain is separate from the MINE chain above. Sub types 3 to 7 are tested without
		// item_type, so any item with one of those sub types takes one of these branches.
		if(tankInfo.item_sub_type == 1 &&tankInfo.item_type == (int)UTB_Constants.ITEM_TYPE.TOWER)
		{

			
			image.overrideSprite = Resources.Load<Sprite>("cannon/"+ level );
			AttackObject.SetActive (true);
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			// In the cannon layout, fire_rate goes to fireratefix, move_speed to freezefix and
			// fire_range to reloadfix. Of the matching rows, only firerateobjectfix and
			// reloadobjectfix are shown.
			fireratefix.text = "" + tankInfo.fire_rate;
			freezefix.text = "" + tankInfo.move_speed;
			reloadfix.text =  tankInfo.fire_range.ToString();
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
			firerateobjectfix.SetActive (true);
			freezeobjectfix.SetActive (false);
			reloadobjectfix.SetActive (true);


		}
		else if(tankInfo.item_sub_type == 2 &&tankInfo.item_type == (int)UTB_Constants.ITEM_TYPE.TOWER)
		{
		
			// The rocket pod differs from the cannon layout in one way: fire_rate goes to firerate
			// with a " sec " suffix, and Firerateobject is shown in place of firerateobjectfix.
			image.overrideSprite = Resources.Load<Sprite>("rokectPod/"+ level );
			AttackObject.SetActive (true);
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			firerate.text = "" + tankInfo.fire_rate + " sec ";
			freezefix.text = "" + tankInfo.move_speed;
			reloadfix.text =  tankInfo.fire_range.ToString();
			Firerateobject.SetActive (true);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
			firerateobjectfix.SetActive (false);
			freezeobjectfix.SetActive (false);
			reloadobjectfix.SetActive (true);
		}
		else if(tankInfo.item_sub_type == 3)
		{

		    // Sub types 3, 5, 6 and 7 use the same layout as the cannon and differ only in the
		    // sprite folder.
		    image.overrideSprite = Resources.Load<Sprite>("artillery/"+ level );
			AttackObject.SetActive (true);
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			fireratefix.text = "" + tankInfo.fire_rate ;
			freezefix.text = "" + tankInfo.move_speed;
			reloadfix.text =  tankInfo.fire_range.ToString();
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
			firerateobjectfix.SetActive (true);
			freezeobjectfix.SetActive (false);
			reloadobjectfix.SetActive (true);
		}
		else if(tankInfo.item_sub_type == 4)
		{

			 // The stun gun hides the attack row and shows the freeze and reload rows, with
			 // upgrade_freez_time and reload_time and a " sec" suffix. All "fix" rows stay hidden
			 // even though their texts are written.
			 image.overrideSprite = Resources.Load<Sprite>("stunGun/"+ level );
			AttackObject.SetActive (false);
			ArmorValue.text = "" + tankInfo.max_health;
			FreezeTime.text = "" + tankInfo.upgrade_freez_time + " sec";
			reloadTime.text = "" + tankInfo.reload_time + " sec";
			fireratefix.text = "" + tankInfo.fire_rate ;
			freezefix.text = "" + tankInfo.move_speed;
			reloadfix.text =  tankInfo.fire_range.ToString();
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (true);
			reloadobject.SetActive (true);
			armorObject.SetActive (true);
			firerateobjectfix.SetActive (false);
			freezeobjectfix.SetActive (false);
			reloadobjectfix.SetActive (false);
		}
		else if(tankInfo.item_sub_type == 5)
		{

	       image.overrideSprite = Resources.Load<Sprite>("tesla/"+ level );
			AttackObject.SetActive (true);
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			fireratefix.text = "" + tankInfo.fire_rate ;
			freezefix.text = "" + tankInfo.move_speed;
			reloadfix.text =  tankInfo.fire_range.ToString();
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
			firerateobjectfix.SetActive (true);
			freezeobjectfix.SetActive (false);
			reloadobjectfix.SetActive (true);
		}
		else if(tankInfo.item_sub_type == 6)
		{

		    image.overrideSprite = Resources.Load<Sprite>("miniRocket/"+ level );
			AttackObject.SetActive (true);
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			fireratefix.text = "" + tankInfo.fire_rate ;
			freezefix.text = "" + tankInfo.move_speed;
			reloadfix.text =  tankInfo.fire_range.ToString();
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
			firerateobjectfix.SetActive (true);
			freezeobjectfix.SetActive (false);
			reloadobjectfix.SetActive (true);
		}
		else if (tankInfo.item_sub_type == 7) {

			 image.overrideSprite = Resources.Load<Sprite> ("laser/" + level);
			AttackObject.SetActive (true);
			AttackValue.text = "" + tankInfo.attack;
			ArmorValue.text = "" + tankInfo.max_health;
			fireratefix.text = "" + tankInfo.fire_rate;
			freezefix.text = "" + tankInfo.move_speed;
			reloadfix.text = tankInfo.fire_range.ToString();
			Firerateobject.SetActive (false);
			FreezeObject.SetActive (false);
			reloadobject.SetActive (false);
			armorObject.SetActive (true);
			firerateobjectfix.SetActive (true);
			freezeobjectfix.SetActive (false);
			reloadobjectfix.SetActive (true);
		}
	}


	/// <summary>
	/// Closes through the base dialog first, then hides the rows that setState may have turned on,
	/// and finally the panel itself. rearmObject is turned on only by the MINE branches, so this
	/// reset is what hides it before a tower is shown.
	/// </summary>
	public void CloseDialog(){
		base.CloseDialog ();
		Firerateobject.SetActive (false);
		FreezeObject.SetActive (false);
		reloadobject.SetActive (false);
		rearmObject.SetActive (false);
		armorObject.SetActive (false);
		firerateobjectfix.SetActive (false);
		freezeobjectfix.SetActive (false);
		reloadobjectfix.SetActive (false);
		this.gameObject.SetActive (false);

	}


	
}
