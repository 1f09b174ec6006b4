using UnityEngine;

// Achievements of the garage part through the signed-in platform.
public class PlayServicesManager
{
    public static void ShowAchievement()
    {
        UTB_GPGSManager.ShowAchievement();
    }

    public static void UnlockAchievement(string achievementID)
    {
        Social.ReportProgress(achievementID, 100.0, (bool success) =>
        {
            Debug.Log("Achievement " + achievementID + (success ? " unlocked" : " not unlocked"));
        });
    }
}
