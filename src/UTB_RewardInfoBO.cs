/*
 * Holds the cash, gems, medal and xp amounts of one reward, plus int level-up and rank-up flags
 * and a rank id.
 */
using UnityEngine;

public class UTB_RewardInfoBO
{
    public int cash_value;
    public int gems_value;
    public int medal_value;
    public int xp;
    public int is_level_up;
    public int is_rankup;
    public int rank_id;
}
