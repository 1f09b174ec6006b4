/// <summary>
/// The store tile of the item list dialog (Resources "item"); the dialog tells it whether it is locked.
/// </summary>
public class UTB_StoreItemUI2 : UTB_StoreItemUI
{
  private UTB_StoreItemDialogue dialog;

  public void setSubItemInfo(UTB_ItemInfoStoreBO iteminfo, bool locked)
  {
    this.ShowItem(iteminfo, locked);
  }

  public void setReference(UTB_StoreItemDialogue dialog)
  {
    this.dialog = dialog;
  }

  protected override void CloseStore()
  {
    this.dialog.CloseDialog();
  }
}
