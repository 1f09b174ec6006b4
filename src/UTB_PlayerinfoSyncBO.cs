/// <summary>
/// Player stat changes to sync. hq_id and every delta are floats, while the type, tutorial and tank
/// fields are ints.
/// </summary>
public class UTB_PlayerinfoSyncBO
{
    public float hq_id;
    public float energy_delta;
    public float xp_delta;
    public float cash_delta;
    public float medal_delta;
    public float gems_delta;
    public int cash_delta_type;
    public int is_tutorial_completed;
    public int player_equiped_tank_id;
}
