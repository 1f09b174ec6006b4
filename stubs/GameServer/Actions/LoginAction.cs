// Stand-in of the game's server: "login" answers the seeded player with a new session id; a build older than
// game_settings' min_build_number is refused.
using System;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        JToken Login(JToken request, string sessionId)
        {
            if ((int)request["build_number"] < (int)Data.Seed["game_settings"]["min_build_number"])
                throw new Refused("This version of the game is out of date: please update it to play.");
            return new JObject
            {
                ["session_id"] = Guid.NewGuid().ToString("N"),
                ["player_info"] = Data.Player.DeepClone(),
                ["hq_info"] = Data.PlayerHq(),
                ["store_items"] = Data.StoreCategories(),
                ["items_max_count"] = Data.Seed["items_max_count"],
                ["inapp_offers"] = Data.Seed["inapp_offers"],
                ["game_offers"] = Data.Seed["game_offers"],
                ["achievements"] = Data.Seed["achievements"],
                ["daily_gift"] = Data.Seed["daily_gift"],
                ["game_settings"] = Data.Seed["game_settings"],
                ["news_offensive"] = Data.Seed["news"]["offensive"],
                ["news_defensive"] = Data.Seed["news"]["defensive"],
                ["news_messages"] = Data.Seed["news"]["messages"],
            };
        }
    }
}
