/*
 * Shows the player's inventory tanks in a horizontal scroll panel. It opens in one of two modes:
 * the plain list, or, when given a UTB_ItemController, a place-with mode in which each item row
 * also gets that controller. The mode flag stays set until CloseDialog resets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_StoreTanksDialogue : UTB_Dialog {

	private List<UTB_ItemInfoBO> StoreItems;
	public GameObject content;

	private Vector3 itemposition;
	private bool isPlaceWith= false;
	private UTB_ItemInfoBO mapItemForReplace;
	public float PanelWidth;
	public float margen;
	public UnityEngine.UI.Text NoItemMsg;
	public UnityEngine.UI.Text TanksCount;
	public UTB_ItemController controller;

	public new void OpenDialog(){
		base.OpenDialog ();
		int currentCount = UTB_InventoryManager.GetCurrentTanksOnMapCount();
		int maxCount =UTB_PlayerController.getHQInfo().max_allowed_unit_count;
		// The count label is hidden when the inventory is empty. Otherwise it reads tanks on the
		// map over the HQ's allowed unit count, for example 3/10.
		if (UTB_InventoryManager.GetInventoryList ().Count <= 0) {
			this.TanksCount.gameObject.SetActive (false);
		} else {
			this.TanksCount.gameObject.SetActive (true);
			this.TanksCount.text = currentCount.ToString () + "/" + maxCount.ToString ();
		}
		UTB_Constants.isDailogue = false;
		this.gameObject.SetActive (true);
		// Checks the list passed to OpenDialog, not the inventory, so an empty list shows the
		// message instead of item rows. StoreItems must be set first, or reading Count throws.
		if (StoreItems.Count == 0) {
			this.NoItemMsg.gameObject.SetActive(true);
			NoItemMsg.text = "No Item To Show";
		} else {
			setDialogInfo();
			this.NoItemMsg.gameObject.SetActive(false);
		}

	}

	private void setDialogInfo(){
		float values = Scroller.getScollerWidth (StoreItems.Count, PanelWidth, margen);
		RectTransform rt = content.transform.GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (values, rt.sizeDelta.y);

		// Same layout as the store item list, but with a step of 169: the first item sits 100 in
		// from the left edge of the sized content.
		float start = (values / -2) + 100;


		itemposition = new Vector3 (start, 0, 0);
		this.ClearParent();
		foreach (UTB_ItemInfoBO item in this.StoreItems) {
			GameObject gam = (GameObject)Instantiate (Resources.Load ("Tank", typeof(GameObject)));
			gam.transform.SetParent (this.content.transform, false);
			gam.transform.localPosition = itemposition;
			itemposition.x = itemposition.x + 169;
			gam.transform.localScale= new Vector3(1f, 1f, 1f);
			if (isPlaceWith) {
				gam.GetComponent<UTB_InvetoryItemUI> ().setSubItemInfo (this.GetComponent<UTB_StoreTanksDialogue> (), item, controller);
			} else {
				gam.GetComponent<UTB_InvetoryItemUI> ().setSubItemInfo (this.GetComponent<UTB_StoreTanksDialogue> (), item);
			}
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
		// Reset after closing, so the next plain OpenDialog(list) does not keep the place-with
		// mode from an earlier open.
		this.isPlaceWith = false;
	}

	public void OpenDialog(List<UTB_ItemInfoBO> StoreItems){
		this.StoreItems = StoreItems;
		this.OpenDialog ();
	}

	public void OpenDialog(List<UTB_ItemInfoBO> StoreItems,UTB_ItemController con){
		this.controller = con;
		this.StoreItems = StoreItems;
		this.mapItemForReplace = controller.GetItemInfo ();
		this.isPlaceWith = true;
		this.OpenDialog ();
	}
	public void OnBAckToStore(){
		this.CloseDialog ();
		GameObject obj = UTB_DailogStack.ob.Pop ();
		obj.SetActive (true);
	}
}
