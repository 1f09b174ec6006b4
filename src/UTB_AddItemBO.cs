/// <summary>
/// Carries an item's hq_id, type and subtype, x, y and z coordinates, store and player item ids,
/// placement cost, and int-valued mode, availability and map flags.
/// </summary>
public class UTB_AddItemBO
{
    public int hq_id;
    public int item_type;
    public int item_sub_type;
    public float coordinate_x;
    public float coordinate_y;
    public float coordinate_z;
    public int player_item_id;
    public int store_item_id;
    public float placement_cost;
    public int mode_regule_or_base;
    public int is_available;
    public int is_on_map;
}
