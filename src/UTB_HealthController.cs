/*
 * Applies incoming damage to whichever opponent controller sits on the same object, checking the
 * HQ controller before the item controller, and writes the new health back into that controller's
 * record.
 */
using UnityEngine;

public class UTB_HealthController : MonoBehaviour
{
  /// <summary>
  /// Scratch copy of the target's health, reloaded from its record on each hit.
  /// </summary>
  private float health;

  private void Start()
  {
  }

  private void Update()
  {
  }

  /// <summary>
  /// Swaps the tank fire sound for a hit explosion when that sound manager exists. A hit that
  /// brings health to zero or below sets it to 0, marks the record unavailable and destroys the
  /// target. For example, health 30 with damage 30 destroys it, while damage 20 leaves 10 and
  /// is_available 1.
  /// </summary>
  public void UpdateHealth(float damage)
  {
    if (FindObjectOfType<Tank3DSoundManager>() != null)
    {
      FindObjectOfType<Tank3DSoundManager>().Stop(Tank3DSoundManager.Sound.TankFire);
      FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.HitExplosion);
    }
    if (this.GetComponent<UTB_OpponentHQController>() != null)
    {
      this.health = this.GetComponent<UTB_OpponentHQController>().GetHQInfo().current_health;
      if (this.health - damage <= 0.0)
      {
        this.GetComponent<UTB_OpponentHQController>().GetHQInfo().current_health = 0.0f;
        this.GetComponent<UTB_OpponentHQController>().GetHQInfo().is_available = 0;
        this.GetComponent<UTB_OpponentHQController>().DestroyHQ();
      }
      else
      {
        this.health -= damage;
        this.GetComponent<UTB_OpponentHQController>().GetHQInfo().current_health = this.health;
        this.GetComponent<UTB_OpponentHQController>().GetHQInfo().is_available = 1;
      }
    }
    else if (this.GetComponent<UTB_OpponentItemController>() != null)
    {
      // An item controller without a record takes no damage.
      if (this.GetComponent<UTB_OpponentItemController>().GetItemInfo() == null)
        return;
      this.health = this.GetComponent<UTB_OpponentItemController>().GetItemInfo().current_health;
      if (this.health - damage <= 0.0)
      {
        this.GetComponent<UTB_OpponentItemController>().GetItemInfo().current_health = 0.0f;
        this.GetComponent<UTB_OpponentItemController>().GetItemInfo().is_available = 0;
        this.GetComponent<UTB_OpponentItemController>().DestroyItem();
      }
      else
      {
        this.health -= damage;
        this.GetComponent<UTB_OpponentItemController>().GetItemInfo().current_health = this.health;
        this.GetComponent<UTB_OpponentItemController>().GetItemInfo().is_available = 1;
      }
    }
  }
}
