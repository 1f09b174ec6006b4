/// <summary>
/// Holds one battle's settings as plain public fields with no serializer attributes or logic.
/// </summary>
public class UTB_BattleInfo
{
    public int battle_id;
    public int battle_preparation_time;
    public float battle_time;
    public float available_cash;
    public float available_medals;
    public float defeat_medal_delta;
    public int max_allow_tanks;
}
