/*
 * Shows one deployed tank in the HUD. It stores the tank's UTB_TankController and empties the
 * Filler bar when UpdateHealthUI reports the tank dead, and other calls leave the bar unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_PlayerDeployedTank : MonoBehaviour
{
    private UTB_TankController tank;
    public Image Filler;
    public Image icon;

    public void UpdateHealthUI(float health,bool isdead)
    {
        if(isdead)
        {
            Filler.fillAmount = 0;
        }
    }

    private void FillBar(Image bar, float current, float max)
    {
        bar.fillAmount = current / max;
    }
    public void SetTankController(UTB_TankController t)
    {
        tank = t;
    }

    public UTB_TankController GetTankController()
    {
        return tank;
    }
}
