/*
 * Confirms a trade of gems for gold. OpenDialog(gold) stores the amount and shows its gem price,
 * onBuyOfferPressed charges the gems when the player has enough, and Cancle logs a declined
 * analytics event. GoldValue must be set through OpenDialog or SetMessage before a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
public class UTB_GoldBuyOfferDialog : UTB_Dialog
{
    private int GoldValue;
    private int GemsValue;
    public Text message;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CloseDialog()
    {
        base.CloseDialog();
        gameObject.SetActive(false);
    }
    public void OpenDialog(int gold)
    {
        OpenDialog();
        gameObject.SetActive(true);
        SetMessage(gold);
    }
    public void SetMessage(int requiredGold)
    {
        GoldValue = requiredGold;
        message.text = "Are you sure you want to buy " + requiredGold + " Gold for " + getGemsFromGold(requiredGold) + " Gems?";
    }
    /// <summary>
    /// The price is one gem per 400 gold, rounded down, with a minimum of one. So 400 gives 1, 1000
    /// gives 2, 1199 gives 2, and 0 or a negative amount gives 1.
    /// </summary>
    private int getGemsFromGold(int gold)
    {
        if (gold <= 400)
            return 1;
        return gold / 400;

    }
    public void onBuyOfferPressed()
    {
        CloseDialog();
        int gemCost = getGemsFromGold(GoldValue);
        if (UTB_PlayerController.getPlayerInfo().gems >= gemCost)
        {
            // Deltas are queued and a sync is forced before the local player info is changed and
            // saved. The purchase tag is then appended to TempData for analytics.
            UTB_SyncManager.SetGemsDeltaInSync(this, -gemCost);
            UTB_SyncManager.SetCashDeltaInSync(this, GoldValue, (int)UTB_Constants.SYNC_CASH_TYPE.FROM_GAME_OFFER);
            FindObjectOfType<UTB_GameState>().ForceSync(SyncResponse);
            UTB_PlayerController.getPlayerInfo().gems -= gemCost;
            UTB_PlayerController.getPlayerInfo().current_cash += GoldValue;
            UTB_PlayerController.setPlayerInfo(UTB_PlayerController.getPlayerInfo());
            UTB_GAController.TempData = UTB_GAController.TempData + ":" + UTB_GAController.ConvertGold;
            UTB_GAController.DesignEvent(UTB_GAController.TempData);
        }
        else
        {
            // When gems are short, the in-app purchase screen opens instead.
            UTB_PlayerController.getBaseController().getHud().OnInappscreenPressed();
        }
    }
    void SyncResponse(bool success, string message)
    {
        if (success)
        {
            
        }
    }
    public void Cancle()
    {
        
        CloseDialog();

        UTB_GAController.TempData = UTB_GAController.TempData + ":" + UTB_GAController.ConvertGold + ":N";
        UTB_GAController.DesignEvent(UTB_GAController.TempData);
        UTB_GAController.TempData = string.Empty;

    }

}
