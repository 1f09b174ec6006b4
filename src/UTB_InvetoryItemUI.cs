/*
 * One inventory card in the tank store dialog. One setup shows a place button only when the map
 * has room for another unit; the other sets up replacement of a given map item, showing only the
 * place-with button. Pressing either closes the dialog and places or swaps the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_InvetoryItemUI : MonoBehaviour {


    public UTB_ItemInfoBO iteminfo;
    public Text SubitemName;
    public  Image image;
    public Text count;



    public GameObject placebutton;
	public GameObject placeWithbutton;
    private UTB_ItemInfoBO mapItemForReplace;
    private UTB_StoreTanksDialogue dialog;
    public UTB_ItemController controller1;
    private UTB_ToturiaMyBAse Toturial;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setSubItemInfo(UTB_StoreTanksDialogue dialog, UTB_ItemInfoBO iteminfo)
    {
        this.iteminfo = iteminfo;
        this.dialog = dialog;

        SubitemName.text = iteminfo.tank_subtype_name.ToString();
        int tankCount = UTB_InventoryManager.GetCurrentTanksOnMapCount();
        int max_tank_count = UTB_PlayerController.getHQInfo().max_allowed_unit_count;
        // The icon path is the item's prefab id under ItemsIcons.
        image.overrideSprite = Resources.Load<Sprite>("ItemsIcons/" +iteminfo.prefeb_id);

        // Room means fewer units on the map than the HQ allows; e.g. 5 on the map with a cap of 5
        // hides the button.
        if (tankCount < max_tank_count)
        {
            placebutton.SetActive(true);
        }
        else
        {
            placebutton.SetActive(false);
        }

      
    }

	public void setSubItemInfo(UTB_StoreTanksDialogue dialog, UTB_ItemInfoBO iteminfo ,UTB_ItemController controller)
	{
        controller1 = controller;
        this.iteminfo = iteminfo;
		this.dialog = dialog;
 
			SubitemName.text = iteminfo.tank_subtype_name.ToString();

        mapItemForReplace = controller1.GetItemInfo();
        image.overrideSprite = Resources.Load<Sprite>("ItemsIcons/"+iteminfo.prefeb_id);
		placebutton.SetActive(false);
		placeWithbutton.SetActive(true);
	}

    private UTB_ToturiaMyBAse TutotrialObject()
    {
        if (Toturial == null)
        {
            Toturial = FindObjectOfType<UTB_ToturiaMyBAse>();
        }

        return Toturial;
    }

    public  void OnPlacePressed()
    {
        // Placement is started before the dialog closes.
        UTB_PlayerController.getBaseController().getPlacementManager().PlaceInventoryItem(iteminfo);
        UTB_GAController.DesignEvent("MyBase:Store:Army:Place");
        dialog.CloseDialog();
      

    }
    public void OnPlaceWithPressed()
    {
       
        // Here the dialog closes first, then the map item's controller swaps in this inventory
        // item.
        dialog.CloseDialog();
        controller1.FromMapToInventoryReplaced(iteminfo);
        
    }

}
