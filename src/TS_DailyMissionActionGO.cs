// The target of a daily mission: action, its type and subtype (see Constants.DMAction), and the counts.
public class TS_DailyMissionActionGO
{
    public int dm_achieved_value;
    public int dm_target_value;
    public int dm_action;
    public int dm_action_type;
    public int dm_action_subtype;
}
