/*
 * Holds constants, enums and mutable static fields that stay alive across scenes and are read and
 * written from many scripts. It also has two text helpers. ResolveTextSize wraps a sentence into
 * lines by word. AnimateText counts a Text label from one number to another on a coroutine, which
 * it borrows from the MonoBehaviour passed in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UTB_Constants
{
    public const string PACKAGE_NAME = "com.norrelia.tank.destruction.multiplayer";

	public enum SCENES
	{
		/// <summary>
		/// The values run from 0 to 21 in order, so MISSIONn has the value n + 6. For example,
		/// MISSION1 is 7 and MISSION15 is 21.
		/// </summary>
		SPLASH = 0,LOADING = 1, USERBASE = 2, MENU = 3, MISSIONS=4, PLAYER_BASE=5, BATTLE_BASE=6,MISSION1=7,MISSION2=8,MISSION3=9,MISSION4=10,MISSION5=11,MISSION6=12,MISSION7=13,MISSION8=14,MISSION9=15,MISSION10=16,MISSION11=17,MISSION12=18,MISSION13=19,MISSION14=20,MISSION15=21,
	}
	public static class TAGS
	{
		public const string PLAYER = "PlayerTank";
		public const string ENEMY = "EnemyTank";
        public const string BATTLE_ENEMY_TANK = "BattleEnemyTank";
        public const string SAM = "SAM";
        public const string UNIT = "units";
        public const string WALL = "Wall";
		public const string PLANE = "plane";
		public const string HQ = "HQ";
		public const string FIRE = "Fire";
	}




    public static bool ISDOWN_TANK;

    public static UTB_ItemInfoBO TempItemInfo; 
	public static GameObject TempListItem;

    public static bool isDailogue = true;
	public static bool	isplane = true;
	public static bool	isDailogueOpen = true;

	public enum PlateformType
	{
		ANDROID = 1,IPHONE=2
	}

    public static int TUTORIAL_STEPS_MAX_COUNT = 5;
    public enum SIDE
    {
        GREEN = 0
    }
    public enum TIMER_TYPE
    {
        /// <summary>
        /// Upgrade and Recovery take the implicit values 2 and 3.
        /// </summary>
        None = 0, Placement = 1, Upgrade, Recovery
    }

	public static bool isAmazonBuild = false;
	public const UTB_Constants.PlateformType CurrentPlateformType = UTB_Constants.PlateformType.ANDROID;
    public static string INAPP_CURRENCY = "USD";

    
	public static SCENES CurrentScene = SCENES.SPLASH;
    /// <summary>
    /// MISSIONS and MissionNo are the same string.
    /// </summary>
    public static class SceneNames
    {
        public const string SPLASH = "Splash";
        public const string LOADING = "Loading";
        public const string USERBASE = "UserBase";
        public const string MENU = "Menu";
        public const string MISSIONS = "Mission";
        public const string PLAYER_BASE = "PlayerBase";
        public const string BATTLE_BASE = "BattleBase";
        public const string MissionNo = "Mission";
    }
	public enum COME_FROM
	{
		Base = 1,Menu=2,WH = 3,MissionContinued=4,None=5
	}
	public static COME_FROM ComeFrom = COME_FROM.None;

    public static int SYNC_MAX_ACTION_LIMIT = 20;
    public static float SYNC_TIME = 15f;

    public static bool IsAnyDecisonPending = false;
    public static int Tutorial_Num = 0;

    public static bool IS_BATTLE_HUD_DRAGGING = false;

    public enum currency{
		gold,gem
	}

    public enum NEWS_TYPE
    {
        battle = 1, invitation = 2, announcement =3
    };

    public enum ItemPlacementMode
    {
        MISSION = 1, BASE = 2 
    };

    public enum SocialType
    {
        GOOGLE = 1,
        FB = 2,
        EMAIL= 3
    };

    public enum SYNC_CASH_TYPE
    {
        DEFAULT=0,
        HQ_COLLECTED = 1, 
        FROM_GAME_OFFER=2
    }
    public enum ITEM_TYPE
    {
        /// <summary>
        /// The implicit values are TOWER 2, MINE 3 and WALL 4.
        /// </summary>
        TANK = 1, TOWER, MINE, WALL
    }

    /// <summary>
    /// There are 17 titles, so the valid indexes are 0 to 16.
    /// </summary>
    public static string[] RankTitles = new string[] {"PV0", "PV1", "PV2", 
        "PFC","SPC1", "CPL", "SGT", "SSG", "SFC", "MSG", "1SG", "SGM", "CSM", "SMA", "SMA1", "SMA2", "SMA3"};

    public enum BATTLE_SUCCESS_TYPE
    {
        DEFAULT=0,
        HQ_DESTROYED=1, 
        TANKS_DESTROYED=2, 
        DEFENSE_DESTROYED=3,
        TANK_PLUS_DEFENSE_DESTROYED = 4,
        ALL_DESTROYED=5
    }

    public enum AchievementStatus
    {
        LOCKED = 0, UNLOCKED = 1, COLLECTED = 2
    }

    /// <summary>
    /// This is a greedy word wrap. Each word joins the current line while " line word" fits within
    /// lineLength; otherwise the line is flushed with a newline. Words longer than lineLength are
    /// never split. For "aa bb cc" with a length of 5, the result is "aa\nbb cc".
    /// </summary>
    public static string ResolveTextSize(string input, int lineLength)
    {
        //Split our string up into individual words 
        string[] words = input.Split(" "[0]);

        //Prepare our results and working strings 
        string result = string.Empty;
        // The first line is built as " aa", with a leading space, because line starts empty. The
        // final Substring drops that first character.
        string line = string.Empty;
        foreach (string word in words)
        {
            //See if working string + current word is longer then allowed 
            string test = line + " " + word;
            // If the first word alone is too long, result begins with "\n" and the Substring
            // removes that instead. Input with no words returns "".
            if (test.Length > lineLength)
            {
                //Too long, append to results (and newline) 
                result = result + line + "\n";
                line = word;
            }
            else
            {
                //Not too long; append to working string 
                line = test;
            }
        }
        //Append remaining characters 
        result += line;
        //Trim leading space and return

        return result.Substring(1, result.Length - 1);
    }
    /// <summary>
    /// The coroutine runs on mono, so it stops if mono is disabled or destroyed.
    /// </summary>
    public static void AnimateText(MonoBehaviour mono,Text txt, float from, float to, float time)
    {
        mono.StartCoroutine(animateTextCoroutine(txt, from, to, time));
    }

    static IEnumerator animateTextCoroutine(Text txt, float from, float to, float time)
    {
        // This is the change per second. For example, 0 to 100 over 2 seconds gives 50 per second.
        // When from equals to, speed is 0, so the else loop is skipped and only the final value is
        // written.
        float speed = (to - from) / time;

        if (speed>0)
        {

            while (from < to)
            {
                from += speed * Time.deltaTime;
                yield return null;
                // The label is written after the frame wait and truncated to an int, so the last
                // step can go past the target.
                txt.text = ((int)from).ToString();
            }
        }
        else
        {
            while (from > to)
            {
                from += speed * Time.deltaTime;
                yield return null;
                txt.text = ((int)from).ToString();
            }
        }
        // This sets the label to exactly the target value after any overshoot.
        txt.text = ((int)to).ToString();
        
    }
}
