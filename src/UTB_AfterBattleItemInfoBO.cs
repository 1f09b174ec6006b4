/// <summary>
/// Per-unit battle result: ids, damage percentage, an int destroyed flag, recovery time and a
/// prefeb_id string.
/// </summary>
public class UTB_AfterBattleItemInfoBO
{
    public int id;
    public int hq_id;
    public int type_id;
    public int subtype_id;
    public int damage_percentage;
    public int is_destroy;
    public float recovery_time;
    public string prefeb_id;
}
