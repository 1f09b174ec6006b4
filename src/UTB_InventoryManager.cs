/*
 * Keeps a static, shared list of tank items and a count of tanks on the map. GetInventoryList
 * creates the list on first use, so the other methods never see null. Items are matched by
 * item_id.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_InventoryManager  {

	public static List<UTB_ItemInfoBO> InventoryItems = null;

	public static int CurrentTanksOnMap;


	public static int GetCurrentTanksOnMapCount()
	{
		return CurrentTanksOnMap;
	}

	public static void SetCurrentTanksOnMapCount(int count)
	{
		CurrentTanksOnMap = count;
	}

	/// <summary>
	/// An item whose item_id is already listed is ignored.
	/// </summary>
	public static void AddIItemToInventory(UTB_ItemInfoBO item)
	{
		if (IsAlreadyInInventory (item))
			return;

		GetInventoryList ().Add (item);
	}

	public static void RemoveIItemFromInventory(UTB_ItemInfoBO item)
	{ 
		if (IsAlreadyInInventory (item)) {
			GetInventoryList ().Remove (item);
		}
	}

	/// <summary>
	/// Every entry with the same item_id is replaced; an unknown item_id changes nothing.
	/// </summary>
	public static void UpdateIItemInInventory(UTB_ItemInfoBO item)
	{ 
		for (int i = 0; i < GetInventoryList ().Count; i++) 
		{
			if (GetInventoryList () [i].item_id == item.item_id) 
			{			
				GetInventoryList () [i] = item;
			}
		}
	}

	public static bool IsAlreadyInInventory(UTB_ItemInfoBO info)
	{
		for (int i = 0; i < GetInventoryList ().Count; i++) 
		{
			if (GetInventoryList () [i].item_id == info.item_id) 
			{			
				return true;
			}
		}
		return false;
	}

	public static void SetInventoryItemList(List<UTB_ItemInfoBO> list) 
	{
		// A null or empty list keeps the current inventory rather than clearing it.
		if (list == null || list.Count == 0)
			return;
		
		InventoryItems  = new List<UTB_ItemInfoBO> ();
		
		for (int i = 0; i < list.Count; i++) 
		{
			// Only tanks with is_on_map == 0 are kept. For example, a tower and two tanks, one of
			// them on the map, give one entry.
			if(list[i].item_type == (int)UTB_Constants.ITEM_TYPE.TANK && list[i].is_on_map == 0)
			{
				InventoryItems.Add (list [i]);
			}
		}
	}

	public static List<UTB_ItemInfoBO> GetInventoryList() 
	{
		if (InventoryItems == null) {
			InventoryItems  = new List<UTB_ItemInfoBO> ();
		}
		return InventoryItems;
	}

}
