/// <summary>
/// Wraps an hq rush and an item rush; both stay null until assigned.
/// </summary>
public class UTB_RushRequestBO
{
    public UTB_RushHQDetailBO hq_rush_info;
    public UTB_RushItemDetailBO item_rush_info;
}
