/*
 * Holds one player's record as public fields with no behavior; the matchmaking list shows name,
 * player_level, medals and current_cash, and Attack sends id.
 */
using UnityEngine;

public class UTB_PlayerInfoBO
{
	public int id;
	public int hq_id;
	public string name;
	public int mission_no;
	public int mission_required_energy;
	public int player_level;
	public int current_xp;
	public int max_xp;
	public float current_energy;
	public float max_energy;
	public int hq_level;
	public int current_cash;
	public int max_cash;
	public float energy_refill_timer;
	public float energy_refill_time;
	public int gems;
	public int medals;
	public int rank;
	public float shield_time;
	public int is_available;
	public int is_tutorial_completed;
    public int player_equiped_tank_id;
    public int name_change_count;
}
