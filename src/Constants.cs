using UnityEngine;

// Shared state of the garage and mission part, kept across scene loads.
public class Constants
{
    public const string T_ENV_LOCATOR = "EnvironmentLocator";

    public enum Android_Scene
    {
        MENU,
        STORE,
    }

    // Daily-mission targets as the server numbers them: the action is dm_action (1..5), the type is the
    // action's offset plus dm_action_type (from 1), the subtype is dm_action_subtype.
    public enum DMAction
    {
        PLAY = 1,
        DESTROY,
        CONSUME,
        WIN,
        DO,
    }

    public enum DMAction_Type
    {
        LEVEL = 1,
        CONTRACT,
        ONLINE,
        BOSS,
        TANK,
        JEEP,
        SAM,
        ENERGY,
        HEALTH,
        COINS,
        LEVEL_WIN,
        CONTRACT_WIN,
        ONLINE_WIN,
        EPISODE_WIN,
        LEVELUP,
        UPGRADE,
    }

    public enum DMAction_Using
    {
        NONE,
    }

    public class GangBO
    {
        public int killPoints;
    }

    public static bool FromNextOrMenu;
    public static bool isComingFromGameplay;
    public static bool isComingFromTutorial;
    public static bool ShouldShowLevelUp;
    public static bool LevelSwitchFromMenu;
    public static bool IsBackAllowed = true;
    // -1 marks a contract.
    public static int Selected_Level = 1;
    public static int Bullet_Fired;
    public static int CURRENT_EPISODE = 1;
    public static int MedalsLost;
    public static int currentCash;
    public static int currentCoin;
    public static string IAPEventFlowString = string.Empty;
    public static Android_Scene Current_Scene = Android_Scene.MENU;
    public static GangBO CachedServerData_GangBO = new GangBO();
    public static bool FlyingDragonAttackStart;
    public static bool isDeadByBite;
    public static bool FireDragonAttackStart;
    public static bool isGameOver;

    // Clears what one play leaves behind; the flags that route the menu and the chosen level stay.
    public static void reset()
    {
        FromNextOrMenu = false;
        LevelSwitchFromMenu = false;
        IsBackAllowed = true;
        Bullet_Fired = 0;
        MedalsLost = 0;
        currentCash = 0;
        currentCoin = 0;
        FlyingDragonAttackStart = false;
        isDeadByBite = false;
        FireDragonAttackStart = false;
        isGameOver = false;
    }

    // Coins are the player's gold.
    public static int getPlayerCoins()
    {
        return ServerPreference.GetGold();
    }

    public static int getPlayerCash()
    {
        return ServerPreference.GetCash();
    }

    public static void decrementPlayerCoins(int coins)
    {
        ServerPreference.AddGold(-coins);
    }

    public static string ResolveTextSize(string input, int lineLength)
    {
        return UTB_Constants.ResolveTextSize(input, lineLength);
    }

    // The scene keeps its sounds as named children of the "AudioContainer" object.
    public static AudioSource getAudioFromContainer(string name)
    {
        GameObject container = GameObject.Find("AudioContainer");
        if (container == null || container.transform.Find(name) == null)
        {
            return null;
        }
        return container.transform.Find(name).GetComponent<AudioSource>();
    }
}
