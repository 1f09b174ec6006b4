// Stand-in of the game's server: today's daily mission, its time left counted from the server's start, and its completion.
using System;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        readonly DateTime dailyMissionStart = DateTime.UtcNow;
        public bool DailyMissionDone;

        // A completed mission is answered as achieved with no time left, so it is not offered again today.
        JToken GetDailyMission(JToken request, string sessionId)
        {
            JObject mission = (JObject)Data.Seed["daily_mission"].DeepClone();
            double left = (double)mission["dm_remaining_time"] - (DateTime.UtcNow - dailyMissionStart).TotalSeconds;
            mission["dm_remaining_time"] = DailyMissionDone ? 0 : Math.Max(0, (int)left);
            if (DailyMissionDone)
                mission["TS_DailyMissionAction"][0]["dm_achieved_value"] = mission["TS_DailyMissionAction"][0]["dm_target_value"];
            return new JObject { ["daily_mission"] = mission };
        }

        JToken UpdateDailyMissionStatus(JToken request, string sessionId)
        {
            if ((int)request["dm_id"] != (int)Data.Seed["daily_mission"]["dm_id"])
                throw new Refused("Unknown daily mission");
            DailyMissionDone = true;
            return new JObject();
        }
    }
}
