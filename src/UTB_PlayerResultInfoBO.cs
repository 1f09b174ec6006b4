/*
 * Player's battle outcome: cash, gem, medal and energy deltas, achieved percentage, and a list of
 * per-unit after-battle results.
 */
using System.Collections.Generic;

public class UTB_PlayerResultInfoBO
{
    public int id;
    public int cash_delta;
    public int gems_delta;
    public int medal_delta;
    public int energy_delta;
    public int achieved_percentage;
    public List<UTB_AfterBattleItemInfoBO> after_battle_unit_info;

}
