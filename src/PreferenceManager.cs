/*
 * Stores settings and flags as PlayerPrefs integers, 1 for true and 0 for false, and turns the XP
 * total kept by ServerPreference into a level plus progress within it. The booleans below only
 * ever compare against 1, so any other stored number reads as false.
 */
using UnityEngine;

// Settings and flags of the garage part kept in PlayerPrefs; a key never written gives its default.
public class PreferenceManager
{
    const string SoundKey = "SoundStatus";
    const string MusicKey = "MusicStatus";
    const string NotificationKey = "NotificationStatus";
    const string LogInKey = "HasLogIn";
    const string AdsRemovedKey = "AdsRemoved";
    const string RatedUsKey = "HasRatedUs";
    const string SelectedGunKey = "SelectedGun";
    const string RandomLevelKey = "RandomLevelNumber";
    const string GameTutorialKey = "GameTutorialShown";
    const string StoreTutorialKey = "StoreTutorialShown";

    // XP at which each level starts: online play (1250 XP) opens at level 4, daily missions (3100 XP) at level 6.
    static readonly int[] LevelStartXP = { 0, 300, 700, 1250, 2000, 3100, 4500, 6200, 8200, 10500 };

    public static bool getSoundStatus()
    {
        // Sound, music and notifications default to on (1). The login, ads, rating and tutorial
        // flags default to off (0).
        return PlayerPrefs.GetInt(SoundKey, 1) == 1;
    }

    public static void setSoundStatus(bool status)
    {
        PlayerPrefs.SetInt(SoundKey, status ? 1 : 0);
    }

    public static bool getMusicStatus()
    {
        return PlayerPrefs.GetInt(MusicKey, 1) == 1;
    }

    public static void setMusicStatus(bool status)
    {
        PlayerPrefs.SetInt(MusicKey, status ? 1 : 0);
    }

    public static bool getNotificationStatus()
    {
        return PlayerPrefs.GetInt(NotificationKey, 1) == 1;
    }

    public static void setNotificationStatus(bool status)
    {
        PlayerPrefs.SetInt(NotificationKey, status ? 1 : 0);
    }

    public static bool HasLogIn
    {
        get { return PlayerPrefs.GetInt(LogInKey, 0) == 1; }
        set { PlayerPrefs.SetInt(LogInKey, value ? 1 : 0); }
    }

    public static bool AdsRemoved
    {
        get { return PlayerPrefs.GetInt(AdsRemovedKey, 0) == 1; }
        set { PlayerPrefs.SetInt(AdsRemovedKey, value ? 1 : 0); }
    }

    public static bool HasRatedUs
    {
        get { return PlayerPrefs.GetInt(RatedUsKey, 0) == 1; }
    }

    // Guns are numbered from 1.
    public static int getSelectedGun()
    {
        return PlayerPrefs.GetInt(SelectedGunKey, 1);
    }

    public static int getRandomLevelNumber()
    {
        return PlayerPrefs.GetInt(RandomLevelKey, 1);
    }

    public static void setGameTutorialShown()
    {
        PlayerPrefs.SetInt(GameTutorialKey, 1);
    }

    public static bool getGameTutorialShowin()
    {
        return PlayerPrefs.GetInt(GameTutorialKey, 0) == 1;
    }

    public static bool getStoreTutorialShown()
    {
        return PlayerPrefs.GetInt(StoreTutorialKey, 0) == 1;
    }

    public static int getXP_LEVEL()
    {
        int left = 0, win = 0;
        // Discards the progress values and returns only the level.
        return getXP_LEVEL(ref left, ref win);
    }

    // left is the XP earned inside the level, win the XP the level takes; the last level shows full.
    public static int getXP_LEVEL(ref int left, ref int win)
    {
        int xp = ServerPreference.GetXP();
        // The level is one plus the number of thresholds after the first that xp reaches. For 1300
        // XP the loop passes 300, 700 and 1250 and stops at 2000, giving level 4.
        int level = 1;
        while (level < LevelStartXP.Length && xp >= LevelStartXP[level])
        {
            level++;
        }
        // At 10500 XP or more the loop runs off the table and level becomes 10, one past the last
        // index, so left and win are both set to 1.
        if (level == LevelStartXP.Length)
        {
            left = 1;
            win = 1;
        }
        else
        {
            // For 1300 XP at level 4, left is 1300 - 1250 = 50 and win is 2000 - 1250 = 750. Below
            // 300 XP the level stays 1 and left equals the XP itself.
            left = xp - LevelStartXP[level - 1];
            win = LevelStartXP[level] - LevelStartXP[level - 1];
        }
        return level;
    }
}
