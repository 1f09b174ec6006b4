using UnityEngine;

/// <summary>
/// Yes/no buttons over a new placement (Resources "placeYesOrNo"), parented to the item they confirm.
/// </summary>
public class UTB_PlacementControls : MonoBehaviour
{
  public UTB_ItemInfoStoreBO storeInfo;
  public UTB_ItemInfoBO itemInfo;

  public void setControler(UTB_ItemInfoStoreBO info)
  {
    this.storeInfo = info;
  }

  public void setControler(UTB_ItemInfoBO info)
  {
    this.itemInfo = info;
  }

  public void OnYesPressed()
  {
    this.GetComponentInParent<UTB_ItemController>().OnPlacementConfirmed();
  }

  public void OnNoPressed()
  {
    this.GetComponentInParent<UTB_ItemController>().OnPlacementCancelled();
  }
}
