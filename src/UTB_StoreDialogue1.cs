/*
 * Reduced store dialog with a single category button. Opening fetches the store categories and
 * binds only the first one to the tankName button, with this dialog as its reference; closing
 * restores the UTB_Constants dialog flags and hides the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_StoreDialogue1 : UTB_Dialog {

	private List<UTB_ItemCategoryBO> Storeitems;
	public GameObject tankName;
	public UTB_StoreCategory1 store;
	public GameObject scrollParent;

	public new void CloseDialog ()
	{
		base.CloseDialog ();
		UTB_Constants.isDailogue = true;
		UTB_Constants.isDailogueOpen = false;
		gameObject.SetActive (false);
	}

	public void ClearParent(){
		int count = scrollParent.transform.childCount;
		for (int i = count - 1; i >= 0; i--) {
			GameObject.Destroy (scrollParent.transform.GetChild (i).gameObject);
		}

	}

	public new void OpenDialog ()
	{
		base.OpenDialog ();
		UTB_Constants.isDailogue = false;
		this.gameObject.SetActive (true);
		setDialogueInfo (UTB_PlayerController.GetStoreCategories ());
	}

	private void setDialogueInfo(List<UTB_ItemCategoryBO> storeitems){
		// Only index 0 is read, so the list must hold at least one category.
		this.tankName.GetComponent<UTB_StoreCategory1> ().ItemDetail = storeitems [0];
		this.tankName.GetComponent<UTB_StoreCategory1> ().setReference (this);
	}
}
