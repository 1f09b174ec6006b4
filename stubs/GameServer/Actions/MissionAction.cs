// Stand-in of the game's server: "mission_result" takes the mission's energy and, on a win, raises the player's mission_no; the synced XP lifts the level.
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        JToken MissionResult(JToken request, string sessionId)
        {
            int missionNo = (int)request["current_mission_no"];
            if (missionNo < 1 || missionNo > (int)Data.Player["mission_no"] + 1)
                throw new Refused("Mission locked");
            AddTo(Data.Player, "current_energy", -(int)request["required_mission_energy"]);
            if ((int)request["mission_status"] == 1 && missionNo > (int)Data.Player["mission_no"])
                Data.Player["mission_no"] = missionNo;
            Data.LevelUp();
            return new JObject { ["player_info"] = Data.Player.DeepClone() };
        }
    }
}
