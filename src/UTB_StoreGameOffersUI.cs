/*
 * Shows one game offer's value and price in two Text fields; clicking opens the HUD gold-buy
 * dialog with the offer's value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_StoreGameOffersUI : MonoBehaviour {

	UTB_GameOfferBO gameOffer;

	public Text TotalGems;
	public Text TotalAmount;
	UTB_InAppsItemDialog dialog;

	public void setReference(UTB_InAppsItemDialog dialog)
	{
		this.dialog = dialog;
	}

	public void setSubItemInfo(UTB_GameOfferBO gameOffer)
	{
		this.gameOffer = gameOffer;
		TotalGems.text = gameOffer.offer_value.ToString();
		TotalAmount.text = gameOffer.offer_price.ToString();
	}

	public  void OnClick()
	{
		// Needs setSubItemInfo to have been called first, since gameOffer is otherwise unset.
		UTB_PlayerController.getHud().GoldBuyDialog.OpenDialog(gameOffer.offer_value);
	}
}
