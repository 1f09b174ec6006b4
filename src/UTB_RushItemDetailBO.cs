/// <summary>
/// The same rush fields for one player item, identified by hq, type and subtype.
/// </summary>
public class UTB_RushItemDetailBO
{
    public int player_item_id;
    public int hq_id;
    public int item_type;
    public int item_sub_type;
    public int rush_cost;
    public  int timer_type;
    public double remaining_time;
}
