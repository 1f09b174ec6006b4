// Stand-in of the game's server: the base's calls (place or buy an item, upgrade, map/inventory moves, HQ upgrade, rush).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        const int PlacementTimer = 1, UpgradeTimer = 2;

        JToken AddItem(JToken request, string sessionId)
        {
            int metaId = (int)request["store_item_id"];
            JObject store = Data.StoreItem(metaId);
            if (store == null)
                throw new Refused("Unknown store item " + metaId);
            JObject level = (JObject)Data.ItemLevels(metaId)[0];
            if ((int)store["unlock_at_hq_level"] > (int)Data.Hq["current_upgrade_level"])
                throw new Refused("To buy this item, You need to upgrade your HeadQuarter to level " + store["unlock_at_hq_level"]);
            if (Data.Items.Count(i => (int)i["store_meta_id"] == metaId) >= Data.MaxCount(metaId))
                throw new Refused("You need to upgrade your HeadQuarter to get more Items.");
            Pay("current_cash", (int)level["placement_cost"], "Not Enough Gold");
            bool onMap = (int)request["is_on_map"] == 1;
            JObject item = new JObject
            {
                ["item_id"] = Data.Items.Max(i => (int)i["item_id"]) + 1,
                ["store_meta_id"] = metaId,
                ["current_upgrade_level"] = 1,
                ["hq_id"] = Data.Hq["hq_id"],
                ["coordinate_x"] = request["coordinate_x"],
                ["coordinate_y"] = request["coordinate_y"],
                ["coordinate_z"] = request["coordinate_z"],
                ["is_on_map"] = onMap ? 1 : 0,
                ["timer_type"] = onMap ? PlacementTimer : 0,
                ["remaining_time"] = onMap ? level["placement_time"] : 0,
                ["is_destroy"] = 0,
            };
            Data.Items.Add(item);
            return new JObject { ["item_info"] = Data.ComposeItem(item) };
        }

        // is_timer_finish 0 pays and starts the upgrade timer, 1 ends it at the next level
        JToken UpgradeItem(JToken request, string sessionId)
        {
            JObject item = OwnedItem(request["player_item_id"]);
            JArray levels = Data.ItemLevels((int)item["store_meta_id"]);
            int current = (int)item["current_upgrade_level"];
            if ((int)request["is_timer_finish"] == 1)
            {
                if ((int)item["timer_type"] != UpgradeTimer)
                    throw new Refused("No upgrade is running");
                FinishTimer(item);
            }
            else
            {
                if (current >= levels.Count)
                    throw new Refused("You are already at max level.");
                JObject level = (JObject)levels[current - 1];
                if ((int)level["required_hq_level_to_upgrade"] > (int)Data.Hq["current_upgrade_level"])
                    throw new Refused("You need to upgrade your HeadQuarter first to upgrade this Item.");
                Pay("current_cash", (int)level["upgrade_cost"], "Not Enough Gold");
                item["timer_type"] = UpgradeTimer;
                item["remaining_time"] = level["upgrade_time"];
            }
            return new JObject { ["item_info"] = Data.ComposeItem(item) };
        }

        // moves an item between the map and the inventory; a replace case moves replace_with the other way
        JToken UpdateInventory(JToken request, string sessionId)
        {
            JObject item = OwnedItem(request["player_item_id"]);
            bool toMap = (int)request["is_on_map"] == 1;
            if (toMap && (int)request["is_replace_case"] == 0 && (int)item["is_on_map"] == 0 && TanksOnMap() >= (int)Data.PlayerHq()["max_allowed_unit_count"])
                throw new Refused("Please Upgrade HQ to deploy more tanks.");
            item["is_on_map"] = request["is_on_map"];
            item["coordinate_x"] = request["coordinate_x"];
            item["coordinate_y"] = request["coordinate_y"];
            item["coordinate_z"] = request["coordinate_z"];
            if ((int)request["is_replace_case"] == 1)
                OwnedItem(request["replace_with"]["player_item_id"])["is_on_map"] = request["replace_with"]["is_on_map"];
            return new JObject();
        }

        JToken UpgradeHq(JToken request, string sessionId)
        {
            JArray levels = (JArray)Data.Seed["hq_levels"];
            int current = (int)Data.Hq["current_upgrade_level"];
            if ((int)request["is_timer_finish"] == 1)
            {
                if ((int)Data.Hq["timer_type"] != UpgradeTimer)
                    throw new Refused("No upgrade is running");
                FinishTimer(Data.Hq);
            }
            else
            {
                if (current >= levels.Count)
                    throw new Refused("You are already at max level.");
                Pay("current_cash", (int)levels[current - 1]["upgrade_cost"], "Not Enough Gold");
                Data.Hq["timer_type"] = UpgradeTimer;
                Data.Hq["remaining_time"] = levels[current - 1]["upgrade_time"];
            }
            return new JObject { ["hq_info"] = Data.PlayerHq() };
        }

        // pays the client's gem price and ends the timer as if it had run out
        JToken Rush(JToken request, string sessionId)
        {
            JObject detail = (request["hq_rush_info"] as JObject) ?? (JObject)request["item_rush_info"];
            JObject target = request["hq_rush_info"] is JObject ? Data.Hq : OwnedItem(detail["player_item_id"]);
            if ((int)target["timer_type"] == 0)
                throw new Refused("Nothing to rush");
            Pay("gems", (int)detail["rush_cost"], "Not Enough Gems");
            FinishTimer(target);
            return target == Data.Hq ? new JObject { ["hq_info"] = Data.PlayerHq() } : new JObject { ["item_info"] = Data.ComposeItem(target) };
        }

        void FinishTimer(JObject target)
        {
            if ((int)target["timer_type"] == UpgradeTimer)
                target["current_upgrade_level"] = (int)target["current_upgrade_level"] + 1;
            if (target == Data.Hq)
                Data.Player["hq_level"] = Data.Hq["current_upgrade_level"];
            target["timer_type"] = 0;
            target["remaining_time"] = 0;
        }

        void Pay(string wallet, int cost, string refusal)
        {
            if ((int)Data.Player[wallet] < cost)
                throw new Refused(refusal);
            Data.Player[wallet] = (int)Data.Player[wallet] - cost;
        }

        JObject OwnedItem(JToken id)
        {
            JObject item = Data.Item((int)id);
            if (item == null)
                throw new Refused("Unknown item " + id);
            return item;
        }

        int TanksOnMap()
        {
            return Data.Items.Count(i => (int)i["is_on_map"] == 1 && (int)Data.StoreItem((int)i["store_meta_id"])["item_type"] == 1);
        }
    }
}
