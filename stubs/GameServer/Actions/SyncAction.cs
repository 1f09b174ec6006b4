// Stand-in of the game's server: "sync" applies a UTB_SyncInfo's deltas to the kept player and answers a fresh sync object.
using System;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        JToken Sync(JToken request, string sessionId)
        {
            JObject sync = request as JObject ?? new JObject();
            JArray items = sync["updated_items"] as JArray;
            if (items != null)
                foreach (JObject changed in items)
                    if (Data.Item((int)changed["player_item_id"]) == null)
                        throw new Refused("Unknown item " + changed["player_item_id"]);
            JObject stats = sync["player_info"] as JObject;
            if (stats != null)
            {
                AddTo(Data.Player, "current_cash", stats["cash_delta"]);
                AddTo(Data.Player, "gems", stats["gems_delta"]);
                AddTo(Data.Player, "current_energy", stats["energy_delta"]);
                AddTo(Data.Player, "current_xp", stats["xp_delta"]);
                AddTo(Data.Player, "medals", stats["medal_delta"]);
                if ((int?)stats["is_tutorial_completed"] > 0)
                    Data.Player["is_tutorial_completed"] = stats["is_tutorial_completed"];
                if ((int?)stats["player_equiped_tank_id"] > 0)
                    Data.Player["player_equiped_tank_id"] = stats["player_equiped_tank_id"];
            }
            JObject hq = sync["hq_detail"] as JObject;
            if (hq != null)
                CopyPosition(hq, Data.Hq);
            if (items != null)
                foreach (JObject changed in items)
                    CopyPosition(changed, Data.Item((int)changed["player_item_id"]));
            Data.SyncId++;
            return new JObject
            {
                ["sync_info"] = new JObject { ["sync_id"] = Data.SyncId },
                ["player_info"] = Data.Player.DeepClone(),
            };
        }

        static void AddTo(JObject target, string key, JToken delta)
        {
            if (delta == null || (double)delta == 0)
                return;
            double sum = (double)target[key] + (double)delta;
            target[key] = target[key].Type == JTokenType.Integer ? new JValue((long)Math.Round(sum)) : new JValue(sum);
        }

        static void CopyPosition(JObject from, JObject to)
        {
            to["coordinate_x"] = from["coordinate_x"];
            to["coordinate_y"] = from["coordinate_y"];
            to["coordinate_z"] = from["coordinate_z"];
        }
    }
}
