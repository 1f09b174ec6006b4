/*
 * Holds the client's player data in static fields: player and HQ info, store categories and item
 * limits, news lists, the warehouse tank list and cached scene objects. setHQInfo stores the HQ
 * and passes its user_items to SetUserWHTanksList, which keeps the tanks and hands the whole list
 * to UTB_InventoryManager. AddUserItemInList and UpdateUserItemList then keep the HQ items and the
 * tank list in step. The item helpers read getHQInfo().user_items directly, so setHQInfo has to
 * run before them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_PlayerController {
    private static List<UTB_ItemsMaxCountBO> ItemsMaxCountList;
    private static List<UTB_ItemCategoryBO> StoreCategories;
    private static List<UTB_ItemInfoStoreBO> DefenseItems;
    private static List<UTB_ItemInfoStoreBO> WarehouseItems;
    private static List<UTB_ItemInfoBO> UserWHTanks;



	private static UTB_PlayerInfoBO PlayerInfo;
	private static UTB_HQInfoBO HQInfo;

	private static UTB_MenuScreenUIHandler MenuUIController;
	private static UTB_BaseController BaseUIController;
	private static UTB_MainHud Hud;

    private static UTB_GameState gamestate;
	
	public static List<UTB_NewsBO> NewsOffensive;
	public static List<UTB_NewsBO> NewsDefensive;
	public static List<UTB_NewsMessageBO> NewsMessages;

	public static void SetOffenseNews (List<UTB_NewsBO> NewsOffense)
	{
		NewsOffensive = NewsOffense;
	}

	public static List<UTB_NewsBO> getOffenseivList ()
	{
		return NewsOffensive;
	}

	public static void SetDefenseNews (List<UTB_NewsBO> NewsDefense)
	{
		NewsDefensive = NewsDefense;
	}
	public static List<UTB_NewsBO> getDefenseivList ()
	{
		return NewsDefensive;
	}

	public static void SetMsgsNews (List<UTB_NewsMessageBO> NewsMsg)
	{
		NewsMessages = NewsMsg;
	}
	public static List<UTB_NewsMessageBO> getMsgsList ()
	{
		return NewsMessages;
	}
    /// <summary>
    /// Replaces every entry with a matching item_id in the HQ items and, for tanks, in the tank
    /// list. An id that isn't present is not added.
    /// </summary>
    public static void UpdateUserItemList(UTB_ItemInfoBO info)
    {
        for ( int i = 0; i < getHQInfo().user_items.Count; i++)
        {
            if ( getHQInfo().user_items[i].item_id == info.item_id)
            {
                getHQInfo().user_items[i] = info;
            }
        }


        if (info.item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
        {
            for (int i = 0; i < UserWHTanks.Count; i++)
            {
                if (UserWHTanks[i].item_id == info.item_id)
                {
                    UserWHTanks[i] = info;
                }
            }
        }
    }

    public static void AddUserItemInList(UTB_ItemInfoBO info)
    {
		// An item whose item_id is already held is ignored, so adding it twice leaves both lists
		// unchanged.
		if(AlreadyHaveItem(info))
			return;

        getHQInfo().user_items.Add(info);

        if (info.item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
        {
            GetUserWHTanksList().Add(info);

			// Tanks that are not on the map (is_on_map 0) also go into the inventory.
			if(info.is_on_map == 0)
			UTB_InventoryManager.AddIItemToInventory(info);
        }
		
    }

	private static bool AlreadyHaveItem(UTB_ItemInfoBO info){
		for(int i = 0; i < getHQInfo().user_items.Count; i++)
		{
			if(getHQInfo().user_items[i].item_id == info.item_id){
				return true;
			}
		}
		return false;
	}
    public static void SetUserWHTanksList(List<UTB_ItemInfoBO> list)
    {
        // A null list leaves the previous tank list in place.
        if (list == null)
            return;

        List<UTB_ItemInfoBO> tempList = new List<UTB_ItemInfoBO>();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
            {
                tempList.Add(list[i]);
            }
        }

        // The tank list is a new list holding only tanks, while the inventory receives the
        // unfiltered list.
        UserWHTanks = tempList;
        UTB_InventoryManager.SetInventoryItemList(list);
    }

    public static List<UTB_ItemInfoBO> GetUserWHTanksList()
    {
        return UserWHTanks;
    }

    /// <summary>
    /// Counts HQ items with the given store_meta_id; having no items gives 0.
    /// </summary>
    public static int GetUserItemCountFromItemMetaId(int meta_id)
    {
        int count = 0;
        if (getHQInfo().user_items == null || getHQInfo().user_items.Count == 0)
        {
            return count;
        }

        for (int i = 0; i < getHQInfo().user_items.Count; i++)
        {
            if (getHQInfo().user_items[i].store_meta_id == meta_id)
            {
                count++;
            }
        }

        return count;
    }
	public static bool isTowerItemExists(){
		int count = 0;
		if (getHQInfo().user_items == null || getHQInfo().user_items.Count == 0)
		{
			return false;
		}
		
		for (int i = 0; i < getHQInfo().user_items.Count; i++)
		{
			if (getHQInfo().user_items[i].item_type == (int)UTB_Constants.ITEM_TYPE.TOWER)
			{
				count++;
			}
		}

		if(count > 0){
			return true;
		}
		return false;
	}

    public static void RemoveUserItem(UTB_ItemInfoBO info)
    {
        // Removes the first matching entry from the HQ items only; the warehouse tank list is left
        // unchanged.
        getHQInfo().user_items.Remove(info);
    }
    public static List<UTB_ItemInfoStoreBO> GetDefenseItemList()
    {
        return DefenseItems;
    }

    public static List<UTB_ItemInfoStoreBO> GetWarehouseItemList()
    {
        return WarehouseItems;
    }

    public static List <UTB_ItemCategoryBO> GetStoreCategories()
    {
        return StoreCategories;
    }

    public static void SetStoreCategories(List<UTB_ItemCategoryBO> list)
    {
        StoreCategories = list;
    }

    /// <summary>
    /// A null or empty list is ignored and keeps the previous store.
    /// </summary>
    public static void SetStoreItemList (List<UTB_ItemCategoryBO> list)
    {
        if (list == null || list.Count == 0)
        {
            return ;
        }
        SetStoreCategories(list);

        DefenseItems = new List<UTB_ItemInfoStoreBO>();
        WarehouseItems = new List<UTB_ItemInfoStoreBO>();

        // A type 1 category sets the warehouse list, and if there are several the last one wins.
        // All other categories are appended to the defense list. With types 1, 2 and 3, the
        // warehouse holds the first category's items and defense holds those of the second and
        // third.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].type == 1)
            {
                WarehouseItems = list[i].store_subcategory;
            }
            else
            {
                DefenseItems.AddRange(list[i].store_subcategory); 
            }
        }
    }

    public static void SetStoreItemsMaxCountList(List<UTB_ItemsMaxCountBO> list)
    {
        // Null or empty input keeps the previous limits.
        if (list == null || list.Count == 0)
        {
            return;
        }
        ItemsMaxCountList = list;
    }

    /// <summary>
    /// Returns the limit of the first entry whose unit_id matches, or 0 when none does or no limits
    /// are loaded.
    /// </summary>
    public static int GetMaxCountFromItemMetaId(int id)
    {
        int max_count = 0;
        if (ItemsMaxCountList == null || ItemsMaxCountList.Count == 0)
        {
            return max_count;
        }

        for (int i = 0; i < ItemsMaxCountList.Count; i++ )
        {
            if (ItemsMaxCountList[i].unit_id == id)
            {
                max_count = ItemsMaxCountList[i].unit_max_count;
                break;
            }
        }

        return max_count;
    }

	public static UTB_BaseController getBaseController ()
	{ 
		// FindObjectOfType returns null when nothing is found, so the search repeats on each call
		// until the object exists; the other cached lookups here behave the same way.
		if (BaseUIController == null) {
			BaseUIController = (UTB_BaseController)Object.FindObjectOfType (typeof(UTB_BaseController));
		}
		return BaseUIController;
	}
	
	public static UTB_MenuScreenUIHandler getMenuUIController ()
	{
		if (MenuUIController == null) {
			MenuUIController = (UTB_MenuScreenUIHandler)Object.FindObjectOfType (typeof(UTB_MenuScreenUIHandler));
		}

		return MenuUIController;
	}
	
	public static UTB_PlayerInfoBO getPlayerInfo ()
	{
	
		return  PlayerInfo;
	}
	
	// The level-up of a mission's or battle's result, shown when the home screen opens.
	public static UTB_RewardInfoBO LevelUpReward;

	/// <summary>
	/// Takes a result's XP, level and rank from the server's answer. A higher level waits one below for
	/// the home screen, as UTB_LevelUp shows the level plus one.
	/// </summary>
	public static void SetResultLevel (UTB_PlayerInfoBO info)
	{
		// Example: with a stored level 4 and rank 2, a result of level 5 and rank 3 creates a
		// reward with both flags set to 1 and rank_id 3, and the stored level stays 4. The
		// caller's info object is changed in place, and PlayerInfo must already be set.
		if (info.player_level > PlayerInfo.player_level) {
			LevelUpReward = new UTB_RewardInfoBO ();
			LevelUpReward.is_level_up = 1;
			LevelUpReward.is_rankup = info.rank > PlayerInfo.rank ? 1 : 0;
			LevelUpReward.rank_id = info.rank;
			info.player_level--;
		}
		PlayerInfo.player_level = info.player_level;
		PlayerInfo.current_xp = info.current_xp;
		PlayerInfo.max_xp = info.max_xp;
		PlayerInfo.rank = info.rank;
	}

	public static void setPlayerInfo (UTB_PlayerInfoBO info)
	{
		PlayerInfo = info;

		// The HUD is refreshed only if one is in the scene.
		if (getHud () != null) {
		
			getHud().UpdateMenuHudUI (PlayerInfo);
		}
	}
	
	public static UTB_HQInfoBO getHQInfo ()
	{
		return HQInfo;
	}
	
	public static void setHQInfo (UTB_HQInfoBO info)
	{
		HQInfo = info;
		SetUserWHTanksList (HQInfo.user_items);

	}

	public static UTB_MainHud getHud ()
	{
		if (Hud == null) {
			Hud = (UTB_MainHud)Object.FindObjectOfType (typeof(UTB_MainHud));
		}

		return Hud;
	}


    public static UTB_WareHousetanks GetWHController()
    {
        // Unlike the other lookups, this searches the scene on every call.
        return GameObject.FindObjectOfType<UTB_WareHousetanks>();
    }

    public static UTB_GameState getGameState()
    {
        if (gamestate == null)
        {
            gamestate = (UTB_GameState)Object.FindObjectOfType(typeof(UTB_GameState));
        }

        return gamestate;
    }
}
