/*
 * Sends a pending item upgrade to the server and, on reply, refreshes the store's gun stats and
 * cash. The callback is kept in a field so Retry and Reset can reuse it.
 */
using System;
using UnityEngine;
using PlayerItemsSynching;


public class ItemUpgradePanel : MonoBehaviour {

	System.Action onComplete;
	public AnimateTweenUsingPositionArray WaitScreen;
	public ErrorScreenHandler RetryScreen;
	public NewStoreScript store;

	static System.Action aha;

	void Start ()
	{
		SendItemsUpgradeRequest(()=>{});
	}

	public void SendItemsUpgradeRequest(System.Action onComplete)
	{
		// When nothing is pending, the callback runs at once and no request or store refresh
		// happens.
		if (!ItemUpgradeManager.getIsUpgradePending())
		{
				onComplete();
			return;
		}

		this.onComplete = onComplete;

		WaitScreen.MoveToPostion(0);
		ItemUpgradeManager.UpgradeItems(this,(code,msg)=>
		{
			WaitScreen.MoveToPostion(1);
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
			    // Success operation
				onComplete();
				Tank3DMenuTutorialManager.SetPostPlayTutorialDone(1);
				break;
				case ServerConstants.ResponceStatusCodes.StoreNotEnoughCash:
				case ServerConstants.ResponceStatusCodes.FailToupdate:
				// Failure codes clear the pending upgrade; success skips that and marks the
				// post-play tutorial done.
				ItemUpgradeManager.Reset();
				onComplete();
				break;
				case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
				ItemUpgradeManager.Reset();
				onComplete();
				break;
				default:
				ItemUpgradeManager.Reset();
				onComplete();
				break;
			}
				// Runs for every code.
				store.UpdateGunsStats(PreferenceManager.getSelectedGun() - 1);
				store.updateCashCoin();
		});
	}

	public void Retry()
	{
		SendItemsUpgradeRequest(onComplete);
	}

	public void Reset()
	{
		ItemUpgradeManager.Reset();
		// Uses the callback stored by an earlier request that passed the pending check.
		onComplete();
		store.UpdateGunsStats(PreferenceManager.getSelectedGun() -1 );
	}
}
