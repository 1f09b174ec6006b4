using System;

// Server settings: the URLs default to this machine; GAME_SERVER_URL (read once) overrides the base.
public class UTB_ServerConstants
{
    static readonly string SERVER_URL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8787/";

    public static string CONTROLLER_URL = SERVER_URL + "api/";
    public static string CONNECTION_CHECK_URL = SERVER_URL;

    // sent as the deviceid header, set from the login reply
    public static string SessionID = string.Empty;
    public static string UNIQUE_ID;
    public static string IMEI_VALUE;

    public enum ResponceStatusCodes
    {
        SUCCESS,
        NO_RESPONSE,
        FAILURE
    }
}
