// Stand-in of the game's server: the home screen's calls (energy refill with gems, rename, news).
using System;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // fills the energy up from what the client has left, for one gem per missing point
        JToken AvailOffer(JToken request, string sessionId)
        {
            double max = (double)Data.Player["max_energy"];
            int cost = (int)Math.Ceiling(max - (double)request["remaining_energy"]);
            if ((int)Data.Player["gems"] < cost)
                throw new Refused("Not enough gems");
            Data.Player["gems"] = (int)Data.Player["gems"] - cost;
            Data.Player["current_energy"] = Data.Player["max_energy"];
            return new JObject { ["player_info"] = Data.Player.DeepClone() };
        }

        JToken UpdatePlayerInfo(JToken request, string sessionId)
        {
            if ((int)Data.Player["name_change_count"] >= 2)
                throw new Refused("Your name change limit has exceeded");
            Data.Player["name"] = request["name"];
            Data.Player["name_change_count"] = (int)Data.Player["name_change_count"] + 1;
            if ((int)request["is_email_changed"] == 1)
                Data.Player["email"] = request["email"];
            return new JObject { ["player_info"] = Data.Player.DeepClone() };
        }

        JToken GetNews(JToken request, string sessionId)
        {
            return new JObject
            {
                ["news_offensive"] = Data.Seed["news"]["offensive"],
                ["news_defensive"] = Data.Seed["news"]["defensive"],
                ["news_messages"] = Data.Seed["news"]["messages"],
            };
        }
    }
}
