/*
 * A level-up popup that plays a sound, shows the player's new level and, when the reward carries a
 * rank-up, shows the rank image and title. OpenDialog(reward) must supply the reward before the
 * private OpenDialog reads it. Opening clears UTB_Constants.isDailogue; closing or continuing sets
 * it again and clears isDailogueOpen. Continuing also reactivates the dialog popped from
 * UTB_DailogStack.
 */
using UnityEngine.UI;
using UnityEngine;
public class UTB_LevelUp : UTB_Dialog {
	
	private UTB_RewardInfoBO info;
	public Text Level;
	public Image rankImage;
	public Text RankDesc;
	public GameObject RankArea;
	public GameObject StarArea;
	/// <summary>
	/// The star area's position as laid out in the scene, saved in Awake and put back on a rank-up.
	/// </summary>
	Vector3 starPosition;

	void Awake()
	{
		starPosition = StarArea.transform.localPosition;
	}

	/// <summary>
	/// Reads info.is_rankup, so it only works after OpenDialog(reward) has set info.
	/// </summary>
	void OpenDialog()
	{
		FindObjectOfType<UTB_SoundManager> ().Play ( UTB_SoundManager.Sound.LevelUp);
		base.OpenDialog ();
		gameObject.SetActive (true);
		UTB_Constants.isDailogue = false;
		// Shows one above the stored player_level: a player_level of 4 displays "5".
		Level.text = (UTB_PlayerController.getPlayerInfo ().player_level + 1).ToString ();
		if (info.is_rankup == 1) {
			RankArea.SetActive (true);
			StarArea.transform.localPosition = starPosition;
			rankImage.gameObject.SetActive (true);
			// The badge sprite comes from "RankUp/" plus rank_id; the same rank_id gives the title
			// text.
			rankImage.sprite = Resources.Load ("RankUp/" + info.rank_id, typeof(Sprite)) as Sprite;
			RankDesc.gameObject.SetActive (true);
			RankDesc.text = "You Have Been promoted to "+ UTB_CommonMethods.GetRankTitle (info.rank_id);
		} else {
			rankImage.gameObject.SetActive (false);
			RankDesc.gameObject.SetActive (false);
			RankArea.SetActive (false);
			// Without a rank area, the stars are moved to y = -15; a rank-up puts them back.
			StarArea.transform.localPosition = new Vector3(StarArea.transform.localPosition.x,-15,StarArea.transform.localPosition.z);
		}
	}

	public void OpenDialog(UTB_RewardInfoBO reward)
	{
		info = reward;
		OpenDialog ();
	}

	public void CloseDialog(){

		base.CloseDialog ();
		UTB_Constants.isDailogue = true;
		UTB_Constants.isDailogueOpen = false;
		this.gameObject.SetActive (false);
	}



	/// <summary>
	/// Does the same as CloseDialog plus a button sound and the stack restore. A null entry on top
	/// of UTB_DailogStack is left there and not popped.
	/// </summary>
	public void OnContPressed(){
		UTB_PlayerController.getHud ().OnButtonPressedSound ();
		base.CloseDialog ();
		UTB_Constants.isDailogue = true;
		UTB_Constants.isDailogueOpen = false;
		this.gameObject.SetActive (false);
		// The dialog the popup covered (the mission picker after a mission) comes back.
		if (UTB_DailogStack.ob.Count > 0 && UTB_DailogStack.ob.Peek () != null) {
			UTB_DailogStack.ob.Pop ().SetActive (true);
		}
	}
}
