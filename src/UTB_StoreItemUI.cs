/*
 * Shows one store item on a tile and gates its purchase. A tap checks the HQ unlock level, then
 * the owned count against the item's cap, then cash. The first refusal is shown through the dialog
 * controller; otherwise the store closes and the item goes to the placement manager. Subclasses
 * reuse ShowItem and override CloseStore to close their own dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store tile (Resources "StoreSubItem"): name, icon, cost, and a lock above the HQ level. A tap
/// places the item when the HQ level, the count cap and the cash allow it.
/// </summary>
public class UTB_StoreItemUI : MonoBehaviour
{
  public Text SubitemName;
  public Image image;
  public Text cost;
  public GameObject lockObject;
  public Text lockText;
  protected UTB_ItemInfoStoreBO iteminfo;
  private UTB_StoreDialogue dialog;

  public void setSubItemInfo(UTB_ItemInfoStoreBO iteminfo)
  {
    // An item that unlocks at the player's own HQ level is open, so unlock 3 at HQ 3 gives locked
    // false.
    this.ShowItem(iteminfo, iteminfo.unlock_at_hq_level > UTB_PlayerController.getPlayerInfo().hq_level);
  }

  protected void ShowItem(UTB_ItemInfoStoreBO iteminfo, bool locked)
  {
    this.iteminfo = iteminfo;
    this.SubitemName.text = iteminfo.name;
    this.image.overrideSprite = Resources.Load<Sprite>("ItemsIcons/" + iteminfo.prefeb_id);
    this.cost.text = iteminfo.placement_cost.ToString();
    this.lockObject.SetActive(locked);
    this.lockText.text = locked ? "HQ " + iteminfo.unlock_at_hq_level : string.Empty;
  }

  public void setReference(UTB_StoreDialogue dialog)
  {
    this.dialog = dialog;
  }

  public void OnClick()
  {
    UTB_PlayerInfoBO player = UTB_PlayerController.getPlayerInfo();
    string refusal = null;
    // The checks stop at the first refusal, so a locked item reports the HQ level even when cash
    // is also short.
    if (this.iteminfo.unlock_at_hq_level > player.hq_level)
      refusal = UTB_Strings.Messages.UpgradeToHQLevelToBuy + " " + this.iteminfo.unlock_at_hq_level;
    else if (UTB_PlayerController.GetUserItemCountFromItemMetaId(this.iteminfo.item_id) >= UTB_PlayerController.GetMaxCountFromItemMetaId(this.iteminfo.item_id))
      refusal = UTB_Strings.Messages.upgradeHQItems;
    else if (this.iteminfo.placement_cost > player.current_cash)
      refusal = UTB_Strings.Messages.CashUpdate;
    if (refusal != null)
    {
      FindObjectOfType<UTB_DialogController>().showMsg(refusal);
      return;
    }
    this.CloseStore();
    UTB_PlayerController.getBaseController().getPlacementManager().PlaceStoreItem(this.iteminfo);
  }

  protected virtual void CloseStore()
  {
    this.dialog.CloseDialog();
  }
}
