/// <summary>
/// Sync entry placing one player item, identified by hq, type and subtype, at x, y and z.
/// </summary>
public class UTB_ItemInfoSyncBO
{
    public int player_item_id;
    public int hq_id;
    public int item_type;
    public int item_sub_type;
    public float coordinate_x;
    public float coordinate_y;
    public float coordinate_z;
}
