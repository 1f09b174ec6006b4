using System.Collections.Generic;

// A daily mission as the server sends it: what to do, the time left in seconds and the rewards.
public class TS_DailyMissionResponseGO
{
    public int dm_id;
    public string dm_description;
    public float dm_remaining_time;
    public int reward_gold;
    public int reward_silver;
    public int reward_xp;
    public List<TS_DailyMissionActionGO> TS_DailyMissionAction = new List<TS_DailyMissionActionGO>();
}
