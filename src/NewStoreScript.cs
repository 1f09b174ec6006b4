using UnityEngine;
using PlayerItemsSynching;

// The garage's gun store: the selected gun's model and stats, its damage and stability upgrades (damage
// paid in cash, stability in gold, 100 cash or 1 gold per level), the wallet and the in-app panel.
public class NewStoreScript : MonoBehaviour
{
    public const int DAMAGE = 0;
    public const int STABILITY = 1;

    public MainMenu menu;
    public GameObject[] guns;
    public TextMesh damageLevel;
    public TextMesh stabilityLevel;
    public TextMesh upgradeCost;
    public TextMesh cashText;
    public TextMesh coinText;
    public GameObject damageTab;
    public GameObject stabilityTab;

    int selectedStat = DAMAGE;

    public void OnDamage(bool show)
    {
        SelectStat(DAMAGE, show);
    }

    public void OnStability(bool show)
    {
        SelectStat(STABILITY, show);
    }

    void SelectStat(int stat, bool show)
    {
        selectedStat = stat;
        damageTab.SetActive(show && stat == DAMAGE);
        stabilityTab.SetActive(show && stat == STABILITY);
        UpdateGunsStats(PreferenceManager.getSelectedGun() - 1);
    }

    // Guns are numbered from 1.
    public void ChangeGun(int gun)
    {
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].SetActive(i == gun - 1);
        }
        UpdateGunsStats(gun - 1);
    }

    // The upgrade button: the next level of the selected stat waits until the upgrade view is left.
    public void OnUpgradePressed()
    {
        int gun = PreferenceManager.getSelectedGun() - 1;
        int level = ItemUpgradeManager.GetLevel(gun, selectedStat);
        ItemUpgradeManager.AddUpgrade(gun, selectedStat, selectedStat == DAMAGE ? level * 100 : 0, selectedStat == STABILITY ? level : 0);
        UpdateGunsStats(gun);
    }

    public void UpdateGunsStats(int gun)
    {
        damageLevel.text = "Level " + ItemUpgradeManager.GetLevel(gun, DAMAGE);
        stabilityLevel.text = "Level " + ItemUpgradeManager.GetLevel(gun, STABILITY);
        int level = ItemUpgradeManager.GetLevel(gun, selectedStat);
        upgradeCost.text = selectedStat == DAMAGE ? (level * 100) + " cash" : level + " gold";
    }

    public void updateCashCoin()
    {
        cashText.text = Constants.getPlayerCash().ToString();
        coinText.text = Constants.getPlayerCoins().ToString();
    }

    public void ShowInAppPanel(bool show)
    {
        menu.isIAPView = show;
        menu.IAPScreen.MoveToPostion(show ? 0 : 1, false, 0f);
    }
}
