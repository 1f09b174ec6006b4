using UnityEngine;

// Wallet and progress of the garage part, kept in PlayerPrefs across sessions.
public class ServerPreference
{
    const string XPKey = "ServerXP";
    const string MedalKey = "ServerMedal";
    const string TutorialKey = "ServerTutorial";
    const string GoldKey = "ServerGold";
    const string CashKey = "ServerCash";

    public static int GetXP()
    {
        return PlayerPrefs.GetInt(XPKey, 0);
    }

    // A rise of the level from PreferenceManager.getXP_LEVEL raises the menu's level-up screen.
    public static void AddXP(int xp)
    {
        int level = PreferenceManager.getXP_LEVEL();
        PlayerPrefs.SetInt(XPKey, GetXP() + xp);
        if (PreferenceManager.getXP_LEVEL() > level)
        {
            Constants.ShouldShowLevelUp = true;
        }
    }

    public static int GetMEDAL()
    {
        return PlayerPrefs.GetInt(MedalKey, 0);
    }

    // 0 while the online-play tutorial is pending.
    public static int GetTutorial()
    {
        return PlayerPrefs.GetInt(TutorialKey, 0);
    }

    public static void SetTutorial(int value)
    {
        PlayerPrefs.SetInt(TutorialKey, value);
    }

    public static int GetGold()
    {
        return PlayerPrefs.GetInt(GoldKey, 0);
    }

    public static void AddGold(int gold)
    {
        PlayerPrefs.SetInt(GoldKey, GetGold() + gold);
    }

    public static int GetCash()
    {
        return PlayerPrefs.GetInt(CashKey, 0);
    }

    public static void AddCash(int cash)
    {
        PlayerPrefs.SetInt(CashKey, GetCash() + cash);
    }
}
