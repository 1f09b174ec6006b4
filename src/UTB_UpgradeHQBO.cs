/// <summary>
/// Upgrade request naming an hq, its current level and an int timer-finished flag.
/// </summary>
public class UTB_UpgradeHQBO
{
    public int hq_id;
    public int current_upgrade_level;
    public int is_timer_finish;
}
