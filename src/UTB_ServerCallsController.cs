/*
 * Each public method builds its request, either a request BO or a JObject put together from its
 * arguments, and hands it with an action name to SendCall. SendCall serializes the request, sends
 * it through UTB_DataTransmissionController and turns the reply into a status code, a message and
 * the data token. The method's own lambda then reads its key from that token, mostly through Read.
 * Some methods store what they read before the callback runs: Login sets the session id, GetNews
 * fills UTB_PlayerController, GetMatches fills the caller and GetTargetBase fills
 * UTB_BattleBaseController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

// One method per server call. Replies are {status (1 ok), message, data}: the callback gets SUCCESS with the
// data read into the BOs, FAILURE with the server's message, or NO_RESPONSE with the transport error.
public class UTB_ServerCallsController
{
    /// <summary>
    /// These are the action names sent to the server. RUSH serves both RushItem and RushHQ, while
    /// several calls further down pass their names as literals instead.
    /// </summary>
    public const string LOGIN = "login";
    public const string SYNC = "sync";
    public const string ADD_ITEM = "add_item";
    public const string UPGRADE_ITEM = "upgrade_item";
    public const string UPDATE_INVENTORY = "update_inventory";
    public const string UPGRADE_HQ = "upgrade_hq";
    public const string RUSH = "rush";

    public static void Login(MonoBehaviour caller, UTB_LoginReqBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_LoginResponseBO> callback)
    {
        // This is a foreground call (isBackgroundCall false), unlike Sync and the result calls.
        SendCall(caller, LOGIN, request, false, (code, message, data) =>
        {
            UTB_LoginResponseBO response = null;
            if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS)
            {
                response = data.ToObject<UTB_LoginResponseBO>();
                // The session id is stored before the callback runs, so code in the callback
                // already sees the new session. On any other code the callback gets null.
                UTB_ServerConstants.SessionID = response.session_id;
            }
            callback(code, message, response);
        });
    }

    // background call: no timeout UI; the reply is the fresh sync object for the next round
    public static void Sync(MonoBehaviour caller, UTB_SyncInfo request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_SyncInfo> callback)
    {
        SendCall(caller, SYNC, request, true, (code, message, data) =>
        {
            // sync_info is read only on SUCCESS; any other code hands the callback null, so
            // callers check the code before using the result.
            callback(code, message, code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS ? data["sync_info"].ToObject<UTB_SyncInfo>() : null);
        });
    }

    // the energy refill with gems: the reply is the player after the offer
    public static void AvailOffer(MonoBehaviour caller, UTB_GameOfferReqBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_PlayerInfoBO> callback)
    {
        SendCall(caller, "avail_offer", request, false, (code, message, data) =>
        {
            // Only the player_info key is read from the reply; the rest of data is dropped.
            callback(code, message, code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS ? data["player_info"].ToObject<UTB_PlayerInfoBO>() : null);
        });
    }

    public static void UpdatePlayerInfo(MonoBehaviour caller, string name, int is_email_changed, string new_email, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_PlayerInfoBO> callback)
    {
        // email is sent whatever is_email_changed says; the flag goes out as the int it was given.
        JObject request = new JObject { ["name"] = name, ["is_email_changed"] = is_email_changed, ["email"] = new_email };
        SendCall(caller, "update_player_info", request, false, (code, message, data) =>
        {
            callback(code, message, code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS ? data["player_info"].ToObject<UTB_PlayerInfoBO>() : null);
        });
    }

    // the news lists go straight to UTB_PlayerController
    public static void GetNews(MonoBehaviour caller, Action<UTB_ServerConstants.ResponceStatusCodes, string> callback)
    {
        // null is passed as the request, so the call carries no parameters of its own.
        SendCall(caller, "get_news", null, false, (code, message, data) =>
        {
            if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS)
            {
                // All three lists are stored before the callback runs, so the callback can read
                // them from UTB_PlayerController; nothing is stored on failure.
                UTB_PlayerController.SetOffenseNews(data["news_offensive"].ToObject<List<UTB_NewsBO>>());
                UTB_PlayerController.SetDefenseNews(data["news_defensive"].ToObject<List<UTB_NewsBO>>());
                UTB_PlayerController.SetMsgsNews(data["news_messages"].ToObject<List<UTB_NewsMessageBO>>());
            }
            callback(code, message);
        });
    }

    // the opponents go to the caller's list (the base controller's or the matchmaking dialog's); page 1 is the tutorial's
    public static void GetMatches(MonoBehaviour caller, int page, Action<UTB_ServerConstants.ResponceStatusCodes, string> callback)
    {
        SendCall(caller, "get_matches", new JObject { ["page"] = page }, false, (code, message, data) =>
        {
            if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS)
            {
                List<UTB_PlayerInfoBO> players = data["players"].ToObject<List<UTB_PlayerInfoBO>>();
                // The caller's type decides where the list goes: a UTB_BaseController gets
                // setPlayers, and any other caller is cast to UTB_DialogMatchMaking, so a caller
                // of a third type would fail the cast.
                if (caller is UTB_BaseController)
                    ((UTB_BaseController)caller).setPlayers(players);
                else
                    ((UTB_DialogMatchMaking)caller).SetData(players);
            }
            callback(code, message);
        });
    }

    // the opponent's base and the battle's data go to the battle scene before it loads
    public static void GetTargetBase(MonoBehaviour caller, int targetId, bool isRevenge, int newsId, Action<UTB_ServerConstants.ResponceStatusCodes, string> callback)
    {
        // isRevenge goes out as 1 or 0, and news_id is sent whether or not it is a revenge.
        JObject request = new JObject { ["target_id"] = targetId, ["is_revenge"] = isRevenge ? 1 : 0, ["news_id"] = newsId };
        SendCall(caller, "get_target_base", request, false, (code, message, data) =>
        {
            if (code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS)
            {
                // All four setters run before the callback, so by the time it runs the battle
                // scene's static data is in place.
                UTB_BattleBaseController.setOpponentPlayerInfo(data["player_info"].ToObject<UTB_PlayerInfoBO>());
                UTB_BattleBaseController.setOpponentHQInfo(data["hq_info"].ToObject<UTB_OpponentHQInfoBO>());
                UTB_BattleBaseController.setBattleInfo(data["battle_info"].ToObject<UTB_BattleInfo>());
                UTB_BattleBaseController.setUserBattleItems(data["user_units"].ToObject<List<UTB_ItemInfoBO>>());
            }
            callback(code, message);
        });
    }

    // background call: both sides' result of an attack; the reply is the player after it
    public static void BattleResult(MonoBehaviour caller, int battleId, int battleResult, int successType, UTB_PlayerResultInfoBO player, UTB_OpponentResultInfoBO opponent, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_PlayerInfoBO> callback)
    {
        // player and opponent are embedded as nested JSON objects through JObject.FromObject,
        // beside the three ints.
        JObject request = new JObject { ["battle_id"] = battleId, ["battle_result"] = battleResult, ["success_type"] = successType, ["player_result"] = JObject.FromObject(player), ["opponent_result"] = JObject.FromObject(opponent) };
        SendCall(caller, "battle_result", request, true, (code, message, data) =>
        {
            callback(code, message, code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS ? data["player_info"].ToObject<UTB_PlayerInfoBO>() : null);
        });
    }

    // background call: the mission's result, its energy and, when won, the player's new mission_no; the reply is the player after it
    public static void MissionResult(MonoBehaviour caller, UTB_MissionResultRequestBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_PlayerInfoBO> callback)
    {
        // Read gives the callback a null player unless the code is SUCCESS.
        SendCall(caller, "mission_result", request, true, (code, message, data) => callback(code, message, Read<UTB_PlayerInfoBO>(code, data, "player_info")));
    }

    // the placed or bought item, with its id and placement timer
    public static void AddItem(MonoBehaviour caller, UTB_AddItemBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_ItemInfoBO> callback)
    {
        // Adding and upgrading both answer with the item under item_info.
        SendCall(caller, ADD_ITEM, request, false, (code, message, data) => callback(code, message, Read<UTB_ItemInfoBO>(code, data, "item_info")));
    }

    // is_timer_finish 0: the item with its upgrade timer started; 1: the item at its next level
    public static void UpgradeItem(MonoBehaviour caller, UTB_UpgradeItemBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_ItemInfoBO> callback)
    {
        SendCall(caller, UPGRADE_ITEM, request, false, (code, message, data) => callback(code, message, Read<UTB_ItemInfoBO>(code, data, "item_info")));
    }

    public static void UpdateInventory(MonoBehaviour caller, UTB_UpdateInventoryRequestBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string> callback)
    {
        // The reply's data is ignored; only the code and message reach the caller.
        SendCall(caller, UPDATE_INVENTORY, request, false, (code, message, data) => callback(code, message));
    }

    public static void UpgradeHQ(MonoBehaviour caller, UTB_UpgradeHQBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_HQInfoBO> callback)
    {
        // The reply's hq_info holds the HQ after the upgrade request.
        SendCall(caller, UPGRADE_HQ, request, false, (code, message, data) => callback(code, message, Read<UTB_HQInfoBO>(code, data, "hq_info")));
    }

    // an item rush answers item_info, an HQ rush hq_info: the finished state
    public static void RushItem(MonoBehaviour caller, UTB_RushRequestBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_ItemInfoBO> callback)
    {
        // RushItem and RushHQ send the same action and differ only in the key they read. The
        // caller must use the method that matches what it rushes, as each reads its own key alone.
        SendCall(caller, RUSH, request, false, (code, message, data) => callback(code, message, Read<UTB_ItemInfoBO>(code, data, "item_info")));
    }

    public static void RushHQ(MonoBehaviour caller, UTB_RushRequestBO request, Action<UTB_ServerConstants.ResponceStatusCodes, string, UTB_HQInfoBO> callback)
    {
        SendCall(caller, RUSH, request, false, (code, message, data) => callback(code, message, Read<UTB_HQInfoBO>(code, data, "hq_info")));
    }

    public static void GetDailyMission(MonoBehaviour caller, Action<UTB_ServerConstants.ResponceStatusCodes, string, TS_DailyMissionResponseGO> callback)
    {
        // This is a background call with no request; the result comes from daily_mission.
        SendCall(caller, "get_daily_mission", null, true, (code, message, data) => callback(code, message, Read<TS_DailyMissionResponseGO>(code, data, "daily_mission")));
    }

    public static void UpdateDailyMissionStatus(MonoBehaviour caller, int dm_id, Action<UTB_ServerConstants.ResponceStatusCodes, string> callback)
    {
        // This is a background call; only dm_id is sent and only the code and message come back.
        SendCall(caller, "update_daily_mission_status", new JObject { ["dm_id"] = dm_id }, true, (code, message, data) => callback(code, message));
    }

    /// <summary>
    /// On FAILURE or NO_RESPONSE, SendCall passes null data, so the code check keeps the indexer
    /// off it and default(T) is returned instead.
    /// </summary>
    static T Read<T>(UTB_ServerConstants.ResponceStatusCodes code, JToken data, string key)
    {
        return code == UTB_ServerConstants.ResponceStatusCodes.SUCCESS ? data[key].ToObject<T>() : default(T);
    }

    /// <summary>
    /// The request is serialized with UTB_JsonController, isBackgroundCall passes straight through
    /// to the transmission controller, and the (isReceived, text) answer is mapped onto the three
    /// codes.
    /// </summary>
    static void SendCall(MonoBehaviour caller, string action, object request, bool isBackgroundCall, Action<UTB_ServerConstants.ResponceStatusCodes, string, JToken> callback)
    {
        UTB_DataTransmissionController.SendCallToServer(caller, action, UTB_JsonController.GetJSONFromObject(request), (bool isReceived, string text) =>
        {
            // When nothing arrived, text carries the transport's error; it becomes the message,
            // and there is no data.
            if (!isReceived)
            {
                callback(UTB_ServerConstants.ResponceStatusCodes.NO_RESPONSE, text, null);
                return;
            }
            JObject reply = UTB_JsonController.GetValueFromJSON<JObject>(text);
            // Any status other than 1, for example 0, counts as FAILURE. The server's message
            // still reaches the callback, but data is dropped.
            if ((int)reply["status"] == 1)
            {
                // Only the data token goes on, and each public method picks its own key from it.
                callback(UTB_ServerConstants.ResponceStatusCodes.SUCCESS, (string)reply["message"], reply["data"]);
            }
            else
            {
                callback(UTB_ServerConstants.ResponceStatusCodes.FAILURE, (string)reply["message"], null);
            }
        }, isBackgroundCall);
    }
}
