/// <summary>
/// Rush details for one hq: cost, timer type and remaining time as a double.
/// </summary>
public class UTB_RushHQDetailBO
{
    public int hq_id;
    public int rush_cost;
    public int timer_type;
    public double remaining_time;
}
