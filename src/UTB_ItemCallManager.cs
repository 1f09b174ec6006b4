using UnityEngine;
using System;

/// <summary>
/// Manager for placements and upgrade calls
/// </summary>
public class UTB_ItemCallManager : MonoBehaviour
{
	//any reference to be used
    private UTB_ItemController ItemController;

    /// <summary>
    /// Runs once when the component starts; the lookup returns null unless a UTB_ItemController
    /// sits on the same GameObject.
    /// </summary>
    void Start()
    {
		//initialize refs
		ItemController = GetComponent<UTB_ItemController> ();
    }

	//making a add item request call with information passed to this method
	public void AddItemCall(UTB_AddItemBO itemInfo,Action<bool,string,UTB_ItemInfoBO> Callback)
    {
		UTB_ServerCallsController.AddItem (this, itemInfo, (code, message, item) => Callback (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS, message, item));
    }

	//creates a request object , just for neatness of code
	public UTB_AddItemBO getAddItemData(bool isNew, int mode, UTB_ItemInfoStoreBO s_item, UTB_ItemInfoBO p_item)
    {
		//declaring new object
        UTB_AddItemBO itemInfo = new UTB_AddItemBO();
        // A new placement takes the store identity and type from s_item. An existing item takes
        // them from p_item alone, so s_item may be null in that branch.
        if (isNew)
        {
			//setting up values from user shop to bo class
            itemInfo.player_item_id = p_item.item_id;
            // For a new item the store id comes from the store entry. The player item id still
            // comes from p_item, so p_item must never be null.
            itemInfo.store_item_id = s_item.item_id;
            itemInfo.hq_id = UTB_PlayerController.getPlayerInfo().hq_id;
            itemInfo.item_type = s_item.item_type;
            itemInfo.item_sub_type = s_item.item_sub_type;
            itemInfo.coordinate_x = p_item.coordinate_x;
            itemInfo.coordinate_y = p_item.coordinate_y;
            itemInfo.coordinate_z = p_item.coordinate_z;
            itemInfo.placement_cost = s_item.placement_cost;
            itemInfo.mode_regule_or_base = mode;
            // Inside this branch isNew is always true, so this always yields 0.
            itemInfo.is_available = isNew ? 0 : 1;
            itemInfo.is_on_map = p_item.is_on_map;
        }
        else
        {
			//setting properties to bo and then returning it
            itemInfo.player_item_id = p_item.item_id;
            // For an existing item the store id is filled with the player item id, because no
            // store entry is read here.
            itemInfo.store_item_id =p_item.item_id;
            itemInfo.hq_id = UTB_PlayerController.getPlayerInfo().hq_id;
            itemInfo.item_type = p_item.item_type;
            itemInfo.item_sub_type = p_item.item_sub_type;
            itemInfo.coordinate_x = p_item.coordinate_x;
            itemInfo.coordinate_y = p_item.coordinate_y;
            itemInfo.coordinate_z = p_item.coordinate_z;
            itemInfo.placement_cost = p_item.placement_cost;
            itemInfo.mode_regule_or_base = mode;
            // Inside this branch isNew is always false, so this always yields 1.
            itemInfo.is_available = isNew ? 0 : 1;
            itemInfo.is_on_map = p_item.is_on_map;
        }
        return itemInfo;
    }

	//makes a request to server to call for upgrade
	public void UpgradeItemCall(UTB_UpgradeItemBO itemInfo,Action<bool,string,UTB_ItemInfoBO> Callback)
    {
		UTB_ServerCallsController.UpgradeItem (this, itemInfo, (code, message, item) => Callback (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS, message, item));
    }

	//creates a request object , just for neatness of code
	public UTB_UpgradeItemBO getUpgradeItemData(bool isTimerFinished, UTB_ItemInfoBO p_item)
    {
		//returning a bo object , with relevant information
		return new UTB_UpgradeItemBO { player_item_id = p_item.item_id, hq_id = UTB_PlayerController.getPlayerInfo().hq_id, item_type = p_item.item_type, item_sub_type = p_item.item_sub_type, current_upgrade_level = p_item.current_upgrade_level, is_timer_finish = isTimerFinished ? 1 : 0 };
    }

	//makes a request to server to call for  the inventory update
	public void UpdateItemInventoryStatus(UTB_UpdateInventoryRequestBO inventoryBo, Action<bool,string> Callback)
    {
		UTB_ServerCallsController.UpdateInventory (this, inventoryBo, (code, message) => Callback (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS, message));
    }

	//creates a request object , just for neatness of code
	public UTB_UpdateInventoryRequestBO GetInventoryReqBO (UTB_ItemInfoBO item1,UTB_ItemInfoBO replaceWIth=null)
	{
		//declaring new object
		UTB_UpdateInventoryRequestBO inventoryReqBo = new UTB_UpdateInventoryRequestBO ();

		//setting up values from user shop to bo class
		inventoryReqBo.player_item_id = item1.item_id;
		// The type, hq and position fields all come from item1 unless a replacement is given
		// below.
		inventoryReqBo.item_type = item1.item_type;
		inventoryReqBo.item_sub_type = item1.item_sub_type;
		inventoryReqBo.hq_id = item1.hq_id;
		inventoryReqBo.is_on_map = item1.is_on_map;
		inventoryReqBo.coordinate_x = item1.coordinate_x;
		inventoryReqBo.coordinate_y = item1.coordinate_y ;
		inventoryReqBo.coordinate_z = item1.coordinate_z;
		// Defaults to 0, meaning no replacement; it becomes 1 only when replaceWIth is not null.
		inventoryReqBo.is_replace_case = 0;

		//checking for replacements
		if (replaceWIth != null) {
			inventoryReqBo.is_replace_case = 1;
			inventoryReqBo.replace_with = new UTB_UpdateInventoryRequestBO ();
			inventoryReqBo.replace_with.player_item_id = replaceWIth.item_id;
			inventoryReqBo.replace_with.item_type = replaceWIth.item_type;
			inventoryReqBo.replace_with.item_sub_type = replaceWIth.item_sub_type;
			inventoryReqBo.replace_with.hq_id = replaceWIth.hq_id;
			// These three coordinates are written to the outer request, not to replace_with. In a
			// replace case they overwrite item1's position with the replacement's position.
			inventoryReqBo.coordinate_x = replaceWIth.coordinate_x;
			inventoryReqBo.coordinate_y = replaceWIth.coordinate_y;
			inventoryReqBo.coordinate_z = replaceWIth.coordinate_z;
			inventoryReqBo.replace_with.is_on_map = replaceWIth.is_on_map;
		}
        return inventoryReqBo;
    }

	//makes a request to server to call for rushing a item in the map
	public void RushCall(UTB_RushRequestBO RushRequestInfo,Action<bool,string,UTB_ItemInfoBO> Callback)
    {
		UTB_ServerCallsController.RushItem (this, RushRequestInfo, (code, message, item) => {
			// the server takes the gems; the HUD follows on success
			if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS)
				UTB_PlayerController.getHud ().UpdateGems (UTB_PlayerController.getPlayerInfo ().gems -= RushRequestInfo.item_rush_info.rush_cost);
			Callback (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS, message, item);
		});
    }

	//creates a request object , just for neatness of code
    public UTB_RushRequestBO GetRushRequestBO(UTB_ItemInfoBO item, UTB_Constants.TIMER_TYPE timer_type, double remaining_time)
    {
        UTB_RushRequestBO request = new UTB_RushRequestBO();
        // Only one rush target is set per request; the hq part stays null when rushing an item.
        request.hq_rush_info = null;
        request.item_rush_info = new UTB_RushItemDetailBO();
        request.item_rush_info.player_item_id = item.item_id;
        request.item_rush_info.hq_id = item.hq_id;
        request.item_rush_info.item_type = item.item_type;
        request.item_rush_info.item_sub_type = item.item_sub_type;
        // The cost is worked out on the client from the remaining time, so the same remaining_time
        // is sent along with it.
        request.item_rush_info.rush_cost = UTB_CommonMethods.GetRushCostFromTime(remaining_time);
        request.item_rush_info.timer_type = (int)timer_type;
        request.item_rush_info.remaining_time = remaining_time;
        return request;
    }
}
