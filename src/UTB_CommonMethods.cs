using UnityEngine;

// Shared helpers: logging, timer text, rush cost and rank lookups.
public class UTB_CommonMethods
{
    public static void PrintMessageInLog(string message)
    {
        Debug.Log(message);
    }

    public static void PrintError(string message)
    {
        Debug.LogError(message);
    }

    // countdown text "hh:mm:ss"
    public static string GetTimeFromSecends(float seconds)
    {
        int total = (int)seconds;
        return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total % 3600 / 60, total % 60);
    }

    // one gem for every started minute left
    public static int GetRushCostFromTime(double seconds)
    {
        return (int)System.Math.Ceiling(seconds / 60);
    }

    public static string GetRankTitle(int rank)
    {
        return UTB_Constants.RankTitles[rank];
    }

    public static Sprite GetRankImage(int rank)
    {
        return Resources.Load("RankUp/" + rank, typeof(Sprite)) as Sprite;
    }

    // counts an action toward today's counter mission when it is the mission's target
    public static void UpdateDMTargetCount(Constants.DMAction action, Constants.DMAction_Type type, Constants.DMAction_Using with, int count)
    {
        TS_DailyMissionsController dm = TS_DailyMissionsController.Instance;
        if (dm != null && dm.DMTargetAction == action && dm.DMTargetActionType == type && dm.DMTargetActionUsing == with)
        {
            dm.UpdateDMCount(count);
        }
    }
}
