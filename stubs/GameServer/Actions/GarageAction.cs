// Stand-in of the game's server: the garage's calls (leaderboard, mission start, refills, gun upgrades), answered with a response_code.
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // The client's ServerConstants.ResponceStatusCodes, in order.
        const int GarageSuccess = 0, GarageNotEnoughEnergy = 1, GarageNotEnoughCash = 2, GarageNotEnoughGold = 4;

        JToken GarageLeaderboard(JToken request, string sessionId)
        {
            JArray news = new JArray();
            foreach (string kind in new[] { "offensive", "defensive" })
                foreach (JObject entry in Data.Seed["news"][kind])
                    if (news.Count < (int)request["news_count"])
                        news.Add(new JObject { ["id"] = entry["id"], ["message"] = entry["message"] });
            return new JObject { ["response_code"] = GarageSuccess, ["leaderboard"] = Data.Seed["leaderboard"].DeepClone(), ["news"] = news };
        }

        JToken GarageMissionStart(JToken request, string sessionId)
        {
            return new JObject { ["response_code"] = (double)request["energy"] < 1 ? GarageNotEnoughEnergy : GarageSuccess };
        }

        // A refill costs 10 coins; the answer names the refill bought (1 health, 2 energy).
        JToken GarageBuyRefill(JToken request, string sessionId)
        {
            if ((int)request["coins"] < 10)
                return new JObject { ["response_code"] = GarageNotEnoughGold };
            return new JObject { ["response_code"] = GarageSuccess, ["item_id"] = request["refill_type"] };
        }

        // Pays all pending upgrades from the wallet the client sends, or none of them.
        JToken GarageUpgradeItems(JToken request, string sessionId)
        {
            int cash = (int)request["cash"], gold = (int)request["gold"];
            foreach (JObject upgrade in request["upgrades"])
            {
                cash -= (int)upgrade["cash_cost"];
                gold -= (int)upgrade["gold_cost"];
            }
            if (cash < 0)
                return new JObject { ["response_code"] = GarageNotEnoughCash };
            if (gold < 0)
                return new JObject { ["response_code"] = GarageNotEnoughGold };
            return new JObject { ["response_code"] = GarageSuccess, ["cash"] = cash, ["gold"] = gold };
        }
    }
}
