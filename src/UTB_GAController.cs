using UnityEngine;

// Design events in the analytics' "Area:Action:Detail" form; with no analytics service here each one is logged.
public class UTB_GAController
{
    public const string ConvertGold = "ConvertGold";

    // Event being built by a dialog until the player confirms or cancels.
    public static string TempData = string.Empty;

    public static void DesignEvent(string eventName)
    {
        Debug.Log("GA DesignEvent: " + eventName);
    }
}
