/*
 * Sends HQ upgrade and rush requests to the server. getUpgradeHQData and GetRushRequestBO build
 * the request objects from an HQ info record. UpgradeItemCall and RushCall pass them to
 * UTB_ServerCallsController and reduce the response code to a success flag for the caller's
 * callback.
 */
using UnityEngine;
using System;

public class UTB_HQManager : MonoBehaviour 
{

	private void init()
	{
	
	}
	// Use this for initialization
	void Start () 
	{
	}


	public void UpgradeItemCall(UTB_UpgradeHQBO itemInfo,Action<bool,string,UTB_HQInfoBO> Callback)
	{
		UTB_ServerCallsController.UpgradeHQ (this, itemInfo, (code, message, hq) => Callback (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS, message, hq));
	}

	public UTB_UpgradeHQBO getUpgradeHQData(bool isTimerFinish,UTB_HQInfoBO info)
	{
		UTB_UpgradeHQBO request = new UTB_UpgradeHQBO ();

		request.hq_id = info.hq_id;
		request.current_upgrade_level = info.current_upgrade_level;
		// The timer flag is sent as 1 for true and 0 for false.
		request.is_timer_finish = isTimerFinish == true ? 1 : 0;

		return request;
	}


	public void RushCall(UTB_RushRequestBO RushRequestInfo,Action<bool,string,UTB_HQInfoBO> Callback)
	{
		UTB_ServerCallsController.RushHQ (this, RushRequestInfo, (code, message, hq) => {
			// On success the rush cost is subtracted from the stored player gems before the HUD
			// shows the new total, so the callback runs with the reduced balance.
			if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS)
				UTB_PlayerController.getHud ().UpdateGems (UTB_PlayerController.getPlayerInfo ().gems -= RushRequestInfo.hq_rush_info.rush_cost);
			Callback (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS, message, hq);
		});
	}

	public UTB_RushRequestBO GetRushRequestBO(UTB_HQInfoBO hq, UTB_Constants.TIMER_TYPE timer_type, double remaining_time)
	{
		UTB_RushRequestBO newRequest = new UTB_RushRequestBO ();
		// Only the HQ part of the request is filled.
		newRequest.item_rush_info = null;
		newRequest.hq_rush_info = new UTB_RushHQDetailBO ();
		newRequest.hq_rush_info.hq_id = hq.hq_id;
		newRequest.hq_rush_info.rush_cost = UTB_CommonMethods.GetRushCostFromTime (remaining_time);
		newRequest.hq_rush_info.timer_type = (int) timer_type;
		newRequest.hq_rush_info.remaining_time = remaining_time;
		return newRequest;
	}
}
