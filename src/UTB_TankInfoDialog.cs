/*
 * Fills a tank info panel from a UTB_ItemInfoBO and shows it. Each stat row exists twice, once as
 * a variable row and once as a fixed row, and setState picks by item_sub_type which of the range,
 * speed and reload rows to show. CloseDialog hides all six rows, so the next open starts with none
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_TankInfoDialog : UTB_Dialog{
	public Text TankName;
	public Text AttackValue;
	public Text ArmorValue;
	public Text Range;
	public Text speed;
	public Text reload;
	public Text CurrentLevel;
	public GameObject rangeobject;
	public GameObject speedobject;
	public GameObject reloadobject;

	public GameObject rangeobjectfix;
	public GameObject speedobjectfix;
	public GameObject reloadobjectfix;

	public Text rangefix;
	public Text speedfix;
	public Text reloadfix;
	public Image image;

	public new void OpenDialog ()
	{
		base.OpenDialog ();
	}

	/// <summary>
	/// The object is activated first, so the panel is already visible while setState fills it and
	/// the base OpenDialog runs.
	/// </summary>
	public void OpenDialog(UTB_ItemInfoBO tankInfo){

		gameObject.SetActive (true);
		this.setState (tankInfo);
		this.OpenDialog ();
	}

	public void setState(UTB_ItemInfoBO tankInfo){
		// The level appears twice: in the name, as Name (2), and in CurrentLevel, as ( 2 ).
		TankName.text = tankInfo.tank_subtype_name.ToString () + " (" + tankInfo.current_upgrade_level + ")";
		CurrentLevel.text = "( "+tankInfo.current_upgrade_level.ToString ()+" )";
		// The icon is loaded from Resources under ItemsIcons using the item's prefeb_id.
		image.overrideSprite = Resources.Load<Sprite> ("ItemsIcons/" + tankInfo.prefeb_id);
		// Sub-type 1 shows range, speed and reload in the fixed rows only; 2 moves range to its
		// variable row; 3 moves speed; 4 moves speed and reload while range stays fixed. Any other
		// sub-type sets no stat text and leaves row visibility as it was.
		if (tankInfo.item_sub_type == 1) {
			AttackValue.text = tankInfo.attack.ToString ();
			ArmorValue.text = tankInfo.max_health.ToString ();
			rangefix.text = tankInfo.fire_range.ToString ();
			speedfix.text = tankInfo.move_speed.ToString ();
			reloadfix.text = tankInfo.reload_time.ToString ();
			this.rangeobject.SetActive (false);
			this.speedobject.SetActive (false);
			this.reloadobject.SetActive (false);
			this.rangeobjectfix.SetActive (true);
			this.speedobjectfix.SetActive (true);
			this.reloadobjectfix.SetActive (true);

		} else if (tankInfo.item_sub_type == 2) {
			AttackValue.text = tankInfo.attack.ToString ();
			ArmorValue.text = tankInfo.max_health.ToString ();
			Range.text = tankInfo.fire_range.ToString ();
			speedfix.text = tankInfo.move_speed.ToString ();
			reloadfix.text = tankInfo.reload_time.ToString ();
			this.rangeobject.SetActive (true);
			this.speedobject.SetActive (false);
			this.reloadobject.SetActive (false);
			this.rangeobjectfix.SetActive (false);
			this.speedobjectfix.SetActive (true);
			this.reloadobjectfix.SetActive (true);
		} else	if (tankInfo.item_sub_type == 3) {
			AttackValue.text = tankInfo.attack.ToString ();
			ArmorValue.text = tankInfo.max_health.ToString ();
			speed.text = tankInfo.move_speed.ToString ();
			rangefix.text = tankInfo.fire_range.ToString ();
			speedfix.text = tankInfo.move_speed.ToString ();
			reloadfix.text = tankInfo.reload_time.ToString ();
			this.rangeobject.SetActive (false);
			this.speedobject.SetActive (true);
			this.reloadobject.SetActive (false);
			this.rangeobjectfix.SetActive (true);
			this.speedobjectfix.SetActive (false);
			this.reloadobjectfix.SetActive (true);
		
		}else	if (tankInfo.item_sub_type == 4) {
			AttackValue.text = tankInfo.attack.ToString ();
			ArmorValue.text = tankInfo.max_health.ToString ();
			speed.text = tankInfo.move_speed.ToString ();
			reload.text = tankInfo.reload_time.ToString ();
			rangefix.text = tankInfo.fire_range.ToString ();
			speedfix.text = tankInfo.move_speed.ToString ();
			reloadfix.text = tankInfo.reload_time.ToString ();
			this.rangeobject.SetActive (false);
			this.speedobject.SetActive (true);
			this.reloadobject.SetActive (true);
			this.rangeobjectfix.SetActive (true);
			this.speedobjectfix.SetActive (false);
			this.reloadobjectfix.SetActive (false);
		}
	}

	/// <summary>
	/// Also hidden with new. The six rows are switched off before the object itself is deactivated.
	/// </summary>
	public new void CloseDialog()
	{
		base.CloseDialog ();
		this.rangeobject.SetActive (false);
		this.speedobject.SetActive (false);
		this.reloadobject.SetActive (false);
		this.rangeobjectfix.SetActive (false);
		this.speedobjectfix.SetActive (false);
		this.reloadobjectfix.SetActive (false);
		this.gameObject.SetActive (false);
	}
}
