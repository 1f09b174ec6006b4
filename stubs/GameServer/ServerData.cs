// Stand-in of the game's server: the seed data and the state it keeps in memory, composed into the client's reply shapes.
using System.IO;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public class ServerData
    {
        // The whole seed file: catalogue, levels, opponents, daily mission, leaderboard, news, offers, settings.
        public readonly JObject Seed;
        // The player's own state, changed by the actions.
        public readonly JObject Player;
        public readonly JObject Hq;
        public readonly JArray Items;
        public int SyncId;
        public int BattleId;

        public ServerData(string seedPath)
        {
            Seed = JObject.Parse(File.ReadAllText(seedPath));
            Player = (JObject)Seed["player"].DeepClone();
            Hq = (JObject)Seed["hq"].DeepClone();
            Items = (JArray)Seed["user_items"].DeepClone();
        }

        // XP past its level's max_xp lifts the player to the next of player_levels, with that level's max_xp and rank.
        public void LevelUp()
        {
            JArray levels = (JArray)Seed["player_levels"];
            int level = (int)Player["player_level"];
            for (; level < levels.Count && (int)Player["current_xp"] >= (int)levels[level - 1]["max_xp"]; level++)
                Player["current_xp"] = (int)Player["current_xp"] - (int)levels[level - 1]["max_xp"];
            Player["player_level"] = level;
            Player["max_xp"] = levels[level - 1]["max_xp"];
            Player["rank"] = levels[level - 1]["rank"];
        }

        public JObject Item(int itemId)
        {
            foreach (JObject item in Items)
                if ((int)item["item_id"] == itemId)
                    return item;
            return null;
        }

        // Catalogue entry by its id (the store_meta_id of owned items).
        public JObject StoreItem(int metaId)
        {
            foreach (JObject category in Seed["store_categories"])
                foreach (JObject item in category["store_subcategory"])
                    if ((int)item["item_id"] == metaId)
                        return item;
            return null;
        }

        public JArray ItemLevels(int metaId)
        {
            return (JArray)Seed["item_levels"][metaId.ToString()];
        }

        static JObject Merged(params JToken[] parts)
        {
            JObject result = new JObject();
            foreach (JToken part in parts)
                result.Merge(part);
            return result;
        }

        // Store categories with each entry at its first level (UTB_ItemCategoryBO / UTB_ItemInfoStoreBO).
        public JArray StoreCategories()
        {
            JArray categories = (JArray)Seed["store_categories"].DeepClone();
            foreach (JObject category in categories)
                foreach (JObject item in category["store_subcategory"])
                {
                    JArray levels = ItemLevels((int)item["item_id"]);
                    item.Merge(levels[0]);
                    item["current_upgrade_level"] = 1;
                    item["max_upgrade_level"] = levels.Count;
                }
            return categories;
        }

        // An owned or opponent item (UTB_ItemInfoBO / UTB_OpponentItemInfoBO): catalogue entry + its level + the instance.
        public JObject ComposeItem(JObject instance, bool withNext = true)
        {
            int metaId = (int)instance["store_meta_id"];
            int level = (int)instance["current_upgrade_level"];
            JArray levels = ItemLevels(metaId);
            JObject item = Merged(StoreItem(metaId), levels[level - 1]);
            item.Remove("mode");
            item["max_upgrade_level"] = levels.Count;
            item["current_health"] = item["max_health"];
            item.Merge(instance);
            if (withNext && level < levels.Count)
            {
                JObject next = (JObject)instance.DeepClone();
                next["current_upgrade_level"] = level + 1;
                next.Remove("current_health");
                item["next_unit_info"] = ComposeItem(next, false);
            }
            return item;
        }

        // An HQ (UTB_HQInfoBO with user_items / UTB_OpponentHQInfoBO with units_on_map): its level + the instance + its items.
        public JObject ComposeHq(JObject hq, JArray items, string itemsKey)
        {
            int level = (int)hq["current_upgrade_level"];
            JArray levels = (JArray)Seed["hq_levels"];
            JObject result = Merged(levels[level - 1]);
            result["max_upgrade_level"] = levels.Count;
            result["current_health"] = result["max_health"];
            result.Merge(hq);
            if (level < levels.Count)
            {
                JObject next = (JObject)levels[level];
                result["next_hq_info"] = new JObject
                {
                    ["max_cash_capacity"] = next["max_cash_capacity"],
                    ["income_per_hour"] = next["income_per_hour"],
                    ["max_energy_capacity"] = next["max_energy_capacity"],
                    ["upgrade_time"] = next["upgrade_time"],
                    ["upgrade_cost"] = next["upgrade_cost"],
                    ["upgrade_xp"] = next["upgrade_xp"],
                };
                result["next_unlock_items"] = UnlockedAt(level + 1);
            }
            JArray composed = new JArray();
            foreach (JObject item in items)
                composed.Add(ComposeItem(item));
            result[itemsKey] = composed;
            return result;
        }

        // Catalogue entries that unlock at an HQ level (UTB_UnlockedItemBO), count = their max count.
        JArray UnlockedAt(int hqLevel)
        {
            JArray unlocked = new JArray();
            foreach (JObject category in Seed["store_categories"])
                foreach (JObject item in category["store_subcategory"])
                    if ((int)item["unlock_at_hq_level"] == hqLevel)
                        unlocked.Add(new JObject
                        {
                            ["name"] = item["name"],
                            ["category_name"] = item["category_name"],
                            ["prefeb_id"] = item["prefeb_id"],
                            ["image_url"] = item["image_url"],
                            ["item_type"] = item["item_type"],
                            ["item_sub_type"] = item["item_sub_type"],
                            ["count"] = MaxCount((int)item["item_id"]),
                        });
            return unlocked;
        }

        public int MaxCount(int metaId)
        {
            foreach (JObject entry in Seed["items_max_count"])
                if ((int)entry["unit_id"] == metaId)
                    return (int)entry["unit_max_count"];
            return 0;
        }

        public JObject PlayerHq()
        {
            return ComposeHq(Hq, Items, "user_items");
        }

        public JObject Opponent(int playerId)
        {
            foreach (JObject opponent in Seed["opponents"])
                if ((int)opponent["player_info"]["id"] == playerId)
                    return opponent;
            return null;
        }

        public JObject OpponentHq(JObject opponent)
        {
            return ComposeHq((JObject)opponent["hq"], (JArray)opponent["units"], "units_on_map");
        }
    }
}
