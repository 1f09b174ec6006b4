// Server settings of the garage part; its calls share UTB_ServerConstants' URL and session.
public class ServerConstants
{
    public const string LOAD_LEADERBOARD = "garage_leaderboard";
    public const string SYNC_MISSION_START = "garage_mission_start";
    public const string BUY_REFILL = "garage_buy_refill";
    public const string UPGRADE_ITEMS = "garage_upgrade_items";

    // The reply's response_code; NetworkError when no reply came.
    public enum ResponceStatusCodes
    {
        Success,
        NotEnoughEnergy,
        StoreNotEnoughCash,
        FailToupdate,
        StoreNotEnoughGold,
        NetworkError,
    }
}
