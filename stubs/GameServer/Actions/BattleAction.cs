// Stand-in of the game's server: matchmaking, an opponent's base for an attack and the battle result, from the seeded opponents.
using System;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // page 1 is the online tutorial's call: one opponent only
        JToken GetMatches(JToken request, string sessionId)
        {
            JArray players = new JArray();
            foreach (JObject opponent in Data.Seed["opponents"])
                if ((int)opponent["player_info"]["id"] != (int)Data.Player["id"] && (players.Count == 0 || (int?)request["page"] != 1))
                    players.Add(opponent["player_info"].DeepClone());
            return new JObject { ["players"] = players };
        }

        JToken GetTargetBase(JToken request, string sessionId)
        {
            JObject opponent = Data.Opponent((int)request["target_id"]);
            if (opponent == null)
                throw new Refused("Opponent not available");
            JObject battle = (JObject)Data.Seed["battle_info"].DeepClone();
            battle["battle_id"] = ++Data.BattleId;
            battle["available_cash"] = (int)opponent["player_info"]["current_cash"] / 5;
            battle["max_allow_tanks"] = Data.Hq["current_upgrade_level"];
            JArray units = new JArray();
            foreach (JObject item in Data.Items)
            {
                JObject composed = Data.ComposeItem(item, false);
                if ((int)composed["item_type"] == 1 && (int)item["is_destroy"] == 0 && (int)item["timer_type"] == 0)
                    units.Add(composed);
            }
            return new JObject
            {
                ["player_info"] = opponent["player_info"].DeepClone(),
                ["hq_info"] = Data.OpponentHq(opponent),
                ["battle_info"] = battle,
                ["user_units"] = units,
            };
        }

        // applies both sides' cash and medal deltas and files the attack in the news
        JToken BattleResult(JToken request, string sessionId)
        {
            if ((int?)request["battle_id"] != Data.BattleId)
                throw new Refused("Unknown battle");
            JObject player = (JObject)request["player_result"];
            JObject opponentResult = (JObject)request["opponent_result"];
            JObject opponent = (JObject)Data.Opponent((int)opponentResult["id"])["player_info"];
            AddTo(Data.Player, "current_cash", player["cash_delta"]);
            AddTo(Data.Player, "medals", player["medal_delta"]);
            AddTo(opponent, "current_cash", opponentResult["cash_delta"]);
            AddTo(opponent, "medals", opponentResult["medal_delta"]);
            ((JArray)Data.Seed["news"]["offensive"]).Add(new JObject
            {
                ["id"] = Data.BattleId + 100, ["player_name"] = Data.Player["name"], ["player_id"] = Data.Player["id"],
                ["battle_result"] = request["battle_result"], ["opponent_player_id"] = opponent["id"],
                ["opponent_player_name"] = opponent["name"], ["success_type"] = request["success_type"],
                ["achieved_percentage"] = player["achieved_percentage"], ["cash_win"] = player["cash_delta"],
                ["medal_win"] = player["medal_delta"], ["date_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["is_revenge"] = 0,
            });
            Data.LevelUp();
            return new JObject { ["player_info"] = Data.Player.DeepClone() };
        }
    }
}
