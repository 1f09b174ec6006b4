/*
 * Lists the items of one store category in a horizontally scrolling panel. OpenDialog(list) stores
 * the items and then opens; opening sizes the content, clears it and spawns one item prefab per
 * entry, marking any item above the player's HQ level as locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_StoreItemDialogue : UTB_Dialog {

	private List<UTB_ItemInfoStoreBO> StoreItems;
	public GameObject content;

	private Vector3 itemposition;
	private UTB_PlayerInfoBO info;
	public float PanelWidth;
	public float margen;
	public UTB_ToturiaMyBAse baseTutorial;

	public new void OpenDialog(){
		base.OpenDialog ();
		info = UTB_PlayerController.getPlayerInfo ();
		UTB_Constants.isDailogue = false;
		this.gameObject.SetActive (true);
		setDialogInfo ();
	}

	private void setDialogInfo(){
		// Content width comes from Scroller for the item count. The first item sits 100 in from
		// the left edge and each next one 170 further on, so with a width of 1000 the items land
		// at -400, -230, -60 and so on.
		float values = Scroller.getScollerWidth (StoreItems.Count, PanelWidth, margen);
		RectTransform rt = content.transform.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (values, rt.sizeDelta.y);

		float start = (values / -2) + 100;


		itemposition = new Vector3 (start, 0, 0);
		this.ClearParent();
		foreach (UTB_ItemInfoStoreBO item in this.StoreItems) {
			GameObject gam = (GameObject)Instantiate (Resources.Load ("item", typeof(GameObject)));
			gam.transform.SetParent (this.content.transform, false);
			gam.transform.localPosition = itemposition;
			itemposition.x = itemposition.x + 170;
			gam.transform.localScale= new Vector3(1f, 1f, 1f);
			// An item is unlocked when unlock_at_hq_level is at most the player's hq_level, which
			// is read once on open; passing true as the second argument marks the item locked.
			if (item.unlock_at_hq_level <= info.hq_level) {
				gam.GetComponent<UTB_StoreItemUI2> ().setSubItemInfo (item, false);
	
			} else {
					
				gam.GetComponent<UTB_StoreItemUI2> ().setSubItemInfo (item, true);
			}
			gam.GetComponent<UTB_StoreItemUI2> ().setReference (this.GetComponent<UTB_StoreItemDialogue>());


		}


	}

	public void ClearParent(){
		int count = content.transform.childCount;
		for (int i = count - 1; i >= 0; i--) {
			GameObject.Destroy (content.transform.GetChild (i).gameObject);
		}

	}


	public new void CloseDialog()
	{
		base.CloseDialog ();
		UTB_Constants.isDailogue = true;
		UTB_Constants.isDailogueOpen = false;
		this.ClearParent ();
		this.gameObject.SetActive (false);
	}

	public void OpenDialog(List<UTB_ItemInfoStoreBO> StoreItems){
		this.StoreItems = StoreItems;
		this.OpenDialog ();
	}

	public void OnBAckToStore(){
		this.CloseDialog ();
		GameObject obj = UTB_DailogStack.ob.Pop ();
		obj.SetActive (true);
	}
}
