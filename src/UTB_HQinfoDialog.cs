/*
 * Read-only panel that fills text fields and a level picture from an HQ info object, then opens as
 * a dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_HQinfoDialog : UTB_Dialog {

    public Text HQName;
    public Text EnergyValue;
    public Text incomePerHour;
    public Text cashCap;
    public Text currentlevel;
    public Text AttackValue;
    public Text AttackTanks;
    public Text DefenceTanks;
    public Image image;

    public void OpenDialog()
    {
        base.OpenDialog();
    }

    public void OpenDialog(UTB_HQInfoBO HQInfo)
    {
        this.gameObject.SetActive(true);

        // Fields are filled before the base open runs.
        setState(HQInfo);

        OpenDialog();
    }

    public void setState(UTB_HQInfoBO HQInfo)
    {
        // The heading joins name and level, such as "<name> (3)".
        HQName.text = HQInfo.hq_name.ToString() + " (" + HQInfo.current_upgrade_level + ")";

        EnergyValue.text = HQInfo.max_energy_capacity.ToString();

        incomePerHour.text = HQInfo.income_per_hour.ToString();

        // The cast to long drops any fraction, e.g. 2500.7 shows as 2500.
        cashCap.text = ((long)HQInfo.max_cash_capacity).ToString();

        int level = HQInfo.current_upgrade_level;
        // The picture path is the level number, e.g. level 3 loads "HQ/3".
        image.overrideSprite = Resources.Load<Sprite>("HQ/" + level);

        currentlevel.text = "( " + HQInfo.current_upgrade_level + " )";

        AttackValue.text = HQInfo.energy_cost_per_attack.ToString();

        DefenceTanks.text = HQInfo.max_allowed_unit_count.ToString();
    }

    public void CloseDialog()
    {
        base.CloseDialog();
        this.gameObject.SetActive(false);
    }
}
