/// <summary>
/// Upgrade request for one player item in an hq, with its current level and timer flag.
/// </summary>
public class UTB_UpgradeItemBO
{
    public int player_item_id;
    public int hq_id;
    public int item_type;
    public int item_sub_type;
    public int current_upgrade_level;
    public int is_timer_finish;
}
