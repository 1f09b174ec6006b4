using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tile of an item the next HQ level unlocks (Resources "UnlockItems").
/// </summary>
public class UTB_UnlockItemUI : MonoBehaviour
{
  public Text itemName;
  public Text count;
  public Image image;

  public void SetState(UTB_UnlockedItemBO item)
  {
    this.itemName.text = item.name;
    this.count.text = "x" + item.count;
    this.image.overrideSprite = Resources.Load<Sprite>("ItemsIcons/" + item.prefeb_id);
  }
}
