/*
 * Variant of the store category button that places StoreSubItemNew prefabs in the scroll area, one
 * for each store_subcategory entry. Each prefab is passed its item data and the UTB_StoreDialogue1
 * given through setReference.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_StoreCategory1 : MonoBehaviour {

	public UTB_ItemCategoryBO ItemDetail;
	public GameObject scrollParent;

	private Vector3 itemposition;
	public Text ItemsName;
	private UTB_StoreDialogue1 dialog;

	// Use this for initialization
	void Start () {
		ItemsName.text = ItemDetail.name.ToString();
	}

	public void setReference(UTB_StoreDialogue1 dialog){
		this.dialog = dialog;
	}

	// Update is called once per frame
	void Update () {

	}

	public void onClick(){
		// Items start at (55, -30) and step 90 to the right, so the third one lands at x 235; each
		// item's scale is then reset to one after parenting.
		itemposition = new Vector3 (55,-30, 0);
		foreach (UTB_ItemInfoStoreBO item in this.ItemDetail.store_subcategory) {
			GameObject gam = (GameObject)Instantiate (Resources.Load ("StoreSubItemNew", typeof(GameObject)));
			gam.transform.SetParent (this.scrollParent.transform, false);
			gam.transform.localPosition = itemposition;
			itemposition.x = itemposition.x + 90;

			gam.transform.localScale = new Vector3 (1f, 1f, 1f);
			gam.GetComponent<UTB_StoreItemUI1> ().setSubItemInfo (item);
			gam.GetComponent<UTB_StoreItemUI1> ().setReference (this.dialog);
		}
	}

	public void ClearParent(){
		int count = scrollParent.transform.childCount;
		for (int i = count - 1; i >= 0; i--) {
			GameObject.Destroy (scrollParent.transform.GetChild (i).gameObject);
		}

	}
}
