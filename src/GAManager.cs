// Analytics of the garage part: the same design events as the UTB part's.
public class GAManager
{
    public static void LogDesignEvent(string eventName)
    {
        UTB_GAController.DesignEvent(eventName);
    }
}
