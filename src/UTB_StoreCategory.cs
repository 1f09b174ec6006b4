/*
 * Labels one store category button and, when clicked, fills a shared scroll area with one
 * StoreSubItem prefab per entry of the category's store_subcategory list. Each new item gets its
 * item data and the store dialog that was set through setReference.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_StoreCategory : MonoBehaviour {

	public UTB_ItemCategoryBO ItemDetail;
	public GameObject scrollParent;

	private Vector3 itemposition;
	public Text ItemsName;
	private UTB_StoreDialogue dialog;

	// Use this for initialization
	void Start () {
		ItemsName.text = ItemDetail.name.ToString();
	}

	public void setReference(UTB_StoreDialogue dialog){
		this.dialog = dialog;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onClick(){
		// Items start at x -235 and step 75 to the right, so the third one sits at -85.
		itemposition = new Vector3 (-235,0, 0);
		this.ClearParent ();
		foreach (UTB_ItemInfoStoreBO item in this.ItemDetail.store_subcategory) {
			GameObject gam = (GameObject)Instantiate (Resources.Load ("StoreSubItem", typeof(GameObject)));
			gam.transform.SetParent (this.scrollParent.transform, false);
			gam.transform.localPosition = itemposition;
			itemposition.x = itemposition.x + 75;
			gam.GetComponent<UTB_StoreItemUI> ().setSubItemInfo (item);
			gam.GetComponent<UTB_StoreItemUI> ().setReference (this.dialog);
		}
	}

	public void ClearParent(){
		int count = scrollParent.transform.childCount;
		for (int i = count - 1; i >= 0; i--) {
			GameObject.Destroy (scrollParent.transform.GetChild (i).gameObject);
		}

	}
}
