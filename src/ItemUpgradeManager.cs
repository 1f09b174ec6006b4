/*
 * Queues gun stat upgrades as JSON records and sends them to the server in one request with the
 * current cash and gold. On a success reply the wallet is set to the server's amounts, each queued
 * record raises its stored level by one, and the queue empties; any other reply keeps the queue.
 * GetLevel counts queued records on top of the stored level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace PlayerItemsSynching
{
    // Gun upgrades bought in the garage wait here until the upgrade view is left, then go to the server in one call.
    public class ItemUpgradeManager
    {
        /// <summary>
        /// Static, so every caller shares one queue until it is cleared.
        /// </summary>
        static List<JObject> pending = new List<JObject>();

        public static bool getIsUpgradePending()
        {
            return pending.Count > 0;
        }

        public static void AddUpgrade(int gun, int stat, int cashCost, int goldCost)
        {
            pending.Add(new JObject { ["gun"] = gun, ["stat"] = stat, ["cash_cost"] = cashCost, ["gold_cost"] = goldCost });
        }

        // On success the wallet becomes what the server kept after paying the upgrades.
        public static void UpgradeItems(MonoBehaviour caller, Action<ServerConstants.ResponceStatusCodes, string> callback)
        {
            JObject request = new JObject { ["cash"] = ServerPreference.GetCash(), ["gold"] = ServerPreference.GetGold(), ["upgrades"] = new JArray(pending) };
            ServerCallHandler.Send(caller, ServerConstants.UPGRADE_ITEMS, request, (code, message, data) =>
            {
                if (code == ServerConstants.ResponceStatusCodes.Success)
                {
                    // Adding the difference sets stored cash to the server's value; local 500 and
                    // server 300 adds -200.
                    ServerPreference.AddCash((int)data["cash"] - ServerPreference.GetCash());
                    ServerPreference.AddGold((int)data["gold"] - ServerPreference.GetGold());
                    foreach (JObject upgrade in pending)
                    {
                        string key = LevelKey((int)upgrade["gun"], (int)upgrade["stat"]);
                        // A missing key reads as level 1, so the first confirmed upgrade stores 2.
                        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 1) + 1);
                    }
                    pending.Clear();
                }
                callback(code, message);
            });
        }

        // The stat's level with the upgrades still waiting counted in.
        public static int GetLevel(int gun, int stat)
        {
            // Stored level 3 with two queued upgrades of this gun and stat returns 5.
            int level = PlayerPrefs.GetInt(LevelKey(gun, stat), 1);
            foreach (JObject upgrade in pending)
            {
                if ((int)upgrade["gun"] == gun && (int)upgrade["stat"] == stat)
                {
                    level++;
                }
            }
            return level;
        }

        static string LevelKey(int gun, int stat)
        {
            // Gun 2, stat 1 gives "GunLevel2_1".
            return "GunLevel" + gun + "_" + stat;
        }

        public static void Reset()
        {
            pending.Clear();
        }
    }
}
