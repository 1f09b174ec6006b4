/*
 * Static holders for the opponent player info, opponent HQ, battle info and the user's battle
 * units, kept across scene loads. Unlike the matching setters in UTB_BattleBaseController, these
 * store the values unchanged, with no tutorial adjustments.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_BattleController : MonoBehaviour {
	#region PRIVATE PROPERTIES
	/// <summary>
	/// Each field is null until its setter runs.
	/// </summary>
	private static UTB_PlayerInfoBO OpponentPlayerInfo;
	private static UTB_OpponentHQInfoBO OpponentHQInfo;
	private static UTB_BattleInfo BattleInfo;
	private static List<UTB_ItemInfoBO> UserBattleUnits;
	#endregion

	//----------- GETTERS AND SETTERS --------//
	public static UTB_PlayerInfoBO getOpponentPlayerInfo()
	{
		return OpponentPlayerInfo;
	}
	
	public static void setOpponentPlayerInfo(UTB_PlayerInfoBO info)
	{
		OpponentPlayerInfo = info;
	}
	
	public static UTB_OpponentHQInfoBO getOpponentHQInfo()
	{
		return OpponentHQInfo;
	}
	
	public static void setOpponentHQInfo(UTB_OpponentHQInfoBO info)
	{
		OpponentHQInfo = info;
	}
	
	public static UTB_BattleInfo getBattleInfo()
	{
		return BattleInfo;
	}
	
	public static void setBattleInfo(UTB_BattleInfo info)
	{
		BattleInfo = info;
	}
	
	public static List<UTB_ItemInfoBO> getUserBattleItems()
	{
		return UserBattleUnits;
	}
	
	public static void setUserBattleItems(List<UTB_ItemInfoBO> info)
	{
		UserBattleUnits = info;
	}
}
