/*
 * Reports damage percentage, an int destroyed flag and recovery time for one hq, plus a list of
 * per-unit results.
 */
using System.Collections.Generic;

public class UTB_AfterBattleHQInfoBO
{
    public int id;
    public int damage_percentage;
    public int is_destroy;
    public float recovery_time;
    public List<UTB_AfterBattleItemInfoBO> after_battle_unit_info;
}
