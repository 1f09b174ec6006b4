/*
 * Shows one in-app offer as a store row: setSubItemInfo fills the count, price, name and icons
 * from a UTB_InappOfferBO, and OnClick buys it. Offers of type 1 are gold; every other type is
 * treated as gems.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_StoreInappUI : MonoBehaviour {

	private UTB_InappOfferBO InAppInfo;
	public Text TotalGems;
	public Text TotalAmount;
	public Image singleIcon;
	public Image MUltipleIcons;
	public Text name;

	private UTB_InAppsItemDialog dialog;

	public void setReference(UTB_InAppsItemDialog dialog){
		this.dialog = dialog;
	}

	public void setSubItemInfo(UTB_InappOfferBO InAppInfo){
		this.InAppInfo = InAppInfo;
		TotalGems.text = InAppInfo.count.ToString ();
		TotalAmount.text = InAppInfo.product_price.ToString ();

		if (InAppInfo.type == 1) {
			singleIcon.overrideSprite = Resources.Load<Sprite> ("gold-icon");
			MUltipleIcons.overrideSprite = Resources.Load<Sprite> ("gold-image");
			// An empty product name falls back to the fixed label; a set name is shown in upper
			// case, so gold pack becomes GOLD PACK.
			if (InAppInfo.product_name != string.Empty) {
				name.text = InAppInfo.product_name.ToUpper ();
			} else {
				name.text = "GOLD";
			}
		} else {
			singleIcon.overrideSprite = Resources.Load<Sprite> ("gem-icon");
			MUltipleIcons.overrideSprite = Resources.Load<Sprite> ("gems-image");
			if (InAppInfo.product_name != string.Empty) {
				name.text = InAppInfo.product_name.ToUpper ();
			} else {
				name.text = "GEMS";
			}

		}
	}

	/// <summary>
	/// Buys the offer through the billing plug-in; a paid pack adds its gold (type 1) or gems.
	/// setSubItemInfo must have run first, or InAppInfo is null.
	/// </summary>
	public void OnClick(){
		UTB_CommonMethods.PrintMessageInLog ("INAPPS: Purchasing...ID = " + InAppInfo.product_sku);
		UTB_GAController.DesignEvent ("MyBase:Store:Resources:Purchase");
		Billing.BillingStore.Purchase (InAppInfo.product_sku, (bool paid) => {
			if (paid && InAppInfo.type == 1) {
				// Records the gained amount through UTB_SyncManager and also adds it to the local
				// player info straight away.
				UTB_SyncManager.SetCashDeltaInSync (this, InAppInfo.count, (int)UTB_Constants.SYNC_CASH_TYPE.DEFAULT);
				UTB_PlayerController.getPlayerInfo ().current_cash += InAppInfo.count;
			} else if (paid) {
				UTB_SyncManager.SetGemsDeltaInSync (this, InAppInfo.count);
				UTB_PlayerController.getPlayerInfo ().gems += InAppInfo.count;
			}
			// Runs on every callback, paid or not, storing the player info object back through
			// setPlayerInfo.
			UTB_PlayerController.setPlayerInfo (UTB_PlayerController.getPlayerInfo ());
		});
	}
}
