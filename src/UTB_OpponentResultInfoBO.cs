/// <summary>
/// Opponent's battle outcome: cash, gem and medal deltas, achieved percentage and after-battle hq
/// state.
/// </summary>
public class UTB_OpponentResultInfoBO
{
    public int id;
    public int cash_delta;
    public int gems_delta;
    public int medal_delta;
    public int achieved_percentage;
    public UTB_AfterBattleHQInfoBO after_battle_hq_info;

}
