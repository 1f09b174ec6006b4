/// <summary>
/// The store tile of the single-category store (Resources "StoreSubItemNew").
/// </summary>
public class UTB_StoreItemUI1 : UTB_StoreItemUI
{
  private UTB_StoreDialogue1 dialog;

  public void setReference(UTB_StoreDialogue1 dialog)
  {
    this.dialog = dialog;
  }

  protected override void CloseStore()
  {
    this.dialog.CloseDialog();
  }
}
