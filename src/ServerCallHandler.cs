/*
 * Builds a JSON request for each garage call and hands it to Send, which reduces every reply to a
 * status code, a message and the reply's data node. Each public call wraps Send's callback to pull
 * its own fields out of that data. The MonoBehaviour the caller passes goes on to the transmission
 * call unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

// Server calls of the garage, sent through UTB_DataTransmissionController like the UTB part's.
public class ServerCallHandler
{
    public static void LoadLeaderboard(MonoBehaviour caller, int newsCount, Action<ServerConstants.ResponceStatusCodes, string, LeaderBoard, List<LeaderBoardNewsBo>> callback)
    {
        JObject request = new JObject { ["xp"] = ServerPreference.GetXP(), ["news_count"] = newsCount };
        Send(caller, ServerConstants.LOAD_LEADERBOARD, request, (code, message, data) =>
        {
            if (code == ServerConstants.ResponceStatusCodes.Success)
            {
                // Only a Success code comes with data, so the leaderboard and news are read only
                // here. Any other code passes nulls for both.
                callback(code, message, data["leaderboard"].ToObject<LeaderBoard>(), data["news"].ToObject<List<LeaderBoardNewsBo>>());
            }
            else
            {
                callback(code, message, null, null);
            }
        });
    }

    public static void PrintMessageInLog(string message)
    {
        UTB_CommonMethods.PrintMessageInLog(message);
    }

    public static void SyncMissionStart(MonoBehaviour caller, float energy, float health, int gameMode, int episode, int level, Action<ServerConstants.ResponceStatusCodes, string> callback)
    {
        JObject request = new JObject { ["energy"] = energy, ["health"] = health, ["game_mode"] = gameMode, ["episode"] = episode, ["level"] = level };
        // The reply's data is dropped; only the code and message reach the caller.
        Send(caller, ServerConstants.SYNC_MISSION_START, request, (code, message, data) => callback(code, message));
    }

    // kind: 1 health, 2 energy; the answer carries the refill's item id.
    public static void BuyRefill(MonoBehaviour caller, int kind, Action<ServerConstants.ResponceStatusCodes, string, int> callback)
    {
        // The request also carries the coin balance as read locally at the moment of the call.
        JObject request = new JObject { ["refill_type"] = kind, ["coins"] = Constants.getPlayerCoins() };
        Send(caller, ServerConstants.BUY_REFILL, request, (code, message, data) =>
        {
            // Send gives data only on Success, so every other code yields an item id of 0.
            callback(code, message, data == null ? 0 : (int)data["item_id"]);
        });
    }

    public static void Send(MonoBehaviour caller, string action, JObject request, Action<ServerConstants.ResponceStatusCodes, string, JToken> callback)
    {
        UTB_DataTransmissionController.SendCallToServer(caller, action, request.ToString(Newtonsoft.Json.Formatting.None), (bool isReceived, string text) =>
        {
            // When no reply arrives, the transport's text becomes the message, with NetworkError
            // and no data.
            if (!isReceived)
            {
                callback(ServerConstants.ResponceStatusCodes.NetworkError, text, null);
                return;
            }
            JObject reply = JObject.Parse(text);
            // A status other than 1 is reported as FailToupdate with the server's message, and
            // response_code is not read.
            if ((int)reply["status"] != 1)
            {
                callback(ServerConstants.ResponceStatusCodes.FailToupdate, (string)reply["message"], null);
                return;
            }
            // The integer is cast straight to the enum, so the enum's order is the mapping: 0
            // Success, 1 NotEnoughEnergy, 2 StoreNotEnoughCash, 3 FailToupdate, 4
            // StoreNotEnoughGold, 5 NetworkError.
            ServerConstants.ResponceStatusCodes code = (ServerConstants.ResponceStatusCodes)(int)reply["data"]["response_code"];
            callback(code, (string)reply["message"], code == ServerConstants.ResponceStatusCodes.Success ? reply["data"] : null);
        });
    }
}
