/*
 * Main store dialog. Opening it fetches the store categories from UTB_PlayerController and binds
 * the first four, in list order, to the tank, tower, bombs and walls category buttons, each of
 * which gets this dialog as its reference. Its buttons also open the inventory tanks dialog or a
 * category's item list on top of the store. Opening sets UTB_Constants.isDailogue to false;
 * closing sets it to true, clears isDailogueOpen and empties the scroll area that the category
 * buttons fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_StoreDialogue : UTB_Dialog {

	private List<UTB_ItemCategoryBO> Storeitems;
	public GameObject tankName;
	public GameObject towerName;
	public GameObject bombsName;
	public GameObject wallsName;
	public UTB_StoreCategory store;
	public GameObject scrollParent;
	public UTB_StoreTanksDialogue inventoryDialog;
	public UTB_StoreItemDialogue itemsDialog;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Declared with new, so it hides rather than overrides the base method: a call through a
	/// UTB_Dialog reference runs only the base CloseDialog and skips the flag resets, clearing and
	/// deactivation below.
	/// </summary>
	public new void CloseDialog ()
	{
		base.CloseDialog ();
		UTB_Constants.isDailogue = true;
		UTB_Constants.isDailogueOpen = false;
		// Removes the sub-items spawned by a category click, so they are not still showing when
		// the store is opened again.
		ClearParent ();
		gameObject.SetActive (false);
	}

	// The army button lists the tanks kept in the inventory over the store.
	public void OnInventoryPressed(){
		inventoryDialog.OpenDialog (UTB_InventoryManager.GetInventoryList ());
	}

	// A category's list view over the store.
	public void OnCategoryListPressed(UTB_StoreCategory category){
		itemsDialog.OpenDialog (category.ItemDetail.store_subcategory);
	}

	public void ClearParent(){
		int count = scrollParent.transform.childCount;
		// Walks from the last child down. Destroy takes effect at the end of the frame in Unity,
		// so the children stay counted while the loop runs.
		for (int i = count - 1; i >= 0; i--) {
			GameObject.Destroy (scrollParent.transform.GetChild (i).gameObject);
		}

	}

	/// <summary>
	/// Also hidden with new, like CloseDialog. The base open runs first, then the global flag is
	/// cleared and the object is shown before the category data is bound.
	/// </summary>
	public new void OpenDialog ()
	{
		base.OpenDialog ();
		UTB_Constants.isDailogue = false;
		this.gameObject.SetActive (true);
		// Category data is fetched again on every open.
		setDialogueInfo (UTB_PlayerController.GetStoreCategories ());
	}

	/// <summary>
	/// Needs at least four categories, or the indexing throws ArgumentOutOfRangeException; entries
	/// past the fourth are ignored. Position alone decides the button: index 0 goes to tank, 1 to
	/// tower, 2 to bombs and 3 to walls, whatever the categories are named. ItemDetail is what the
	/// button's Start shows as its label and what its onClick lists.
	/// </summary>
	private void setDialogueInfo(List<UTB_ItemCategoryBO> storeitems){
		this.tankName.GetComponent<UTB_StoreCategory> ().ItemDetail = storeitems [0];
		this.tankName.GetComponent<UTB_StoreCategory> ().setReference (this);
		this.towerName.GetComponent<UTB_StoreCategory> ().ItemDetail = storeitems [1];
		this.towerName.GetComponent<UTB_StoreCategory> ().setReference (this);
		this.bombsName.GetComponent<UTB_StoreCategory> ().ItemDetail = storeitems [2];
		this.bombsName.GetComponent<UTB_StoreCategory> ().setReference (this);
		this.wallsName.GetComponent<UTB_StoreCategory> ().ItemDetail = storeitems [3];
		this.wallsName.GetComponent<UTB_StoreCategory> ().setReference (this);
	}
	private List<UTB_ItemCategoryBO> geteStoredata(){
		List<UTB_ItemCategoryBO> Store = new List<UTB_ItemCategoryBO> ();

		UTB_ItemCategoryBO cat1 = new UTB_ItemCategoryBO ();
		cat1.name = "Tanks";
		cat1.type = 1;

		List<UTB_ItemInfoStoreBO> cat1items = new List<UTB_ItemInfoStoreBO> ();
		UTB_ItemInfoStoreBO newItem1Subitem = new UTB_ItemInfoStoreBO ();
		newItem1Subitem.name = "light tank";
		newItem1Subitem.item_sub_type = 1;
		newItem1Subitem.placement_cost = 100;
		UTB_ItemInfoStoreBO newItem2Subitem = new UTB_ItemInfoStoreBO ();
		newItem2Subitem.name = "medium tank";
		newItem2Subitem.item_sub_type = 2;
		newItem2Subitem.placement_cost = 200;
		UTB_ItemInfoStoreBO newItem3Subitem = new UTB_ItemInfoStoreBO ();
		newItem3Subitem.name = "Heavy tank";
		newItem3Subitem.item_sub_type = 3;
		newItem3Subitem.placement_cost = 300;
		UTB_ItemInfoStoreBO newItem4Subitem = new UTB_ItemInfoStoreBO ();
		newItem4Subitem.name = "laser tank";
		newItem4Subitem.item_sub_type = 4;
		newItem4Subitem.placement_cost = 400;

		cat1items.Add (newItem1Subitem);
		cat1items.Add (newItem2Subitem);
		cat1items.Add (newItem3Subitem);
		cat1items.Add (newItem4Subitem);

		cat1.store_subcategory = cat1items;



		UTB_ItemCategoryBO cat2 = new UTB_ItemCategoryBO ();
		cat2.name = "Tower";
		cat2.type = 2;

		List<UTB_ItemInfoStoreBO> cat2items = new List<UTB_ItemInfoStoreBO> ();
		UTB_ItemInfoStoreBO newItem11Subitem = new UTB_ItemInfoStoreBO ();
		newItem11Subitem.name = "cannon tower";
		newItem11Subitem.item_sub_type = 1;
		newItem11Subitem.placement_cost = 100;
		UTB_ItemInfoStoreBO newItem12Subitem = new UTB_ItemInfoStoreBO ();
		newItem12Subitem.name = "Rocket pod";
		newItem12Subitem.item_sub_type = 2;
		newItem12Subitem.placement_cost = 200;
		UTB_ItemInfoStoreBO newItem13Subitem = new UTB_ItemInfoStoreBO ();
		newItem13Subitem.name = "Artillery";
		newItem13Subitem.item_sub_type = 3;
		newItem13Subitem.placement_cost = 300;
		UTB_ItemInfoStoreBO newItem14Subitem = new UTB_ItemInfoStoreBO ();
		newItem14Subitem.name = "stun gun";
		newItem14Subitem.item_sub_type = 4;
		newItem14Subitem.placement_cost = 400;
		UTB_ItemInfoStoreBO newItem15Subitem = new UTB_ItemInfoStoreBO ();
		newItem15Subitem.name = "Tesla Tower";
		newItem15Subitem.item_sub_type = 5;
		newItem15Subitem.placement_cost = 500;
		UTB_ItemInfoStoreBO newItem16Subitem = new UTB_ItemInfoStoreBO ();
		newItem16Subitem.name = "Mini Rocket";
		newItem16Subitem.item_sub_type = 6;
		newItem16Subitem.placement_cost = 600;
		UTB_ItemInfoStoreBO newItem17Subitem = new UTB_ItemInfoStoreBO ();
		newItem17Subitem.name = "laser gun";
		newItem17Subitem.item_sub_type = 7;
		newItem17Subitem.placement_cost = 700;
		cat2items.Add (newItem11Subitem);
		cat2items.Add (newItem12Subitem);
		cat2items.Add (newItem13Subitem);
		cat2items.Add (newItem14Subitem);
		cat2items.Add (newItem15Subitem);
		cat2items.Add (newItem16Subitem);
		cat2items.Add (newItem17Subitem);

		cat2.store_subcategory = cat2items;


		UTB_ItemCategoryBO cat3 = new UTB_ItemCategoryBO ();
		cat3.name = "Mines";
		cat3.type = 3;

		List<UTB_ItemInfoStoreBO> cat3items = new List<UTB_ItemInfoStoreBO> ();
		UTB_ItemInfoStoreBO newItem21Subitem = new UTB_ItemInfoStoreBO ();
		newItem21Subitem.name = "small bomb";
		newItem21Subitem.item_sub_type = 1;
		newItem21Subitem.placement_cost = 100;
		UTB_ItemInfoStoreBO newItem22Subitem = new UTB_ItemInfoStoreBO ();
		newItem22Subitem.name = "gaint bomb";
		newItem22Subitem.item_sub_type = 2;
		newItem22Subitem.placement_cost = 200;

		cat3items.Add (newItem21Subitem);
		cat3items.Add (newItem22Subitem);

		cat3.store_subcategory = cat3items;



		UTB_ItemCategoryBO cat4 = new UTB_ItemCategoryBO ();
		cat4.name = "Walls";
		cat4.type = 4;

		List<UTB_ItemInfoStoreBO> cat4items = new List<UTB_ItemInfoStoreBO> ();
		UTB_ItemInfoStoreBO newItem31Subitem = new UTB_ItemInfoStoreBO ();
		newItem31Subitem.name = "wall";
		newItem31Subitem.item_sub_type = 1;
		newItem31Subitem.placement_cost = 50;
	
		cat4items.Add (newItem31Subitem);

		cat4.store_subcategory = cat4items;


		Store.Add (cat1);
		Store.Add (cat2);
		Store.Add (cat3);
		Store.Add (cat4);
	
		return null;
	}
}
