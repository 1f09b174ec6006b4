/*
 * Holds another player's headquarters as plain fields, matching the first fields of UTB_HQInfoBO.
 * It adds percentage_added_in_result, cash_gain_on_destroy and is_available, and replaces the item
 * lists with units_on_map. No field carries a JsonProperty attribute, so under default
 * Newtonsoft.Json settings nulls are written and a JSON null sets units_on_map to null.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class UTB_OpponentHQInfoBO
{
    public int hq_id;
    public string hq_name;
    public string prefeb_id;
    public string image_url;
    public float max_cash_capacity;
    public float income_per_hour;
    public float cash_gain_timer;
    public float collectable_cash;
    public float max_energy_capacity;
    public float energy_cost_per_attack;
    public int current_upgrade_level;
    public int max_upgrade_level;
    public float upgrade_cost;
    public float upgrade_rush_mul_factor;
    public float upgrade_time;
    public int upgrade_xp;
    public int placement_cost;
    public int placement_xp;
    public float placement_time;

    public float current_health;
    public float max_health;
    public float coordinate_x;
    public float coordinate_y;
    public float coordinate_z;

    public float recovery_time;
    
    public bool is_sheild_active;
    public float shield_time;
    public int timer_type;
    public int remaining_time;
    public int percentage_added_in_result;
    public float cash_gain_on_destroy;
    public int is_available;
    /// <summary>
    /// Each entry is an UTB_OpponentItemInfoBO; nothing here initializes the list, so code
    /// iterating it must handle null.
    /// </summary>
    public List<UTB_OpponentItemInfoBO> units_on_map;
    public int is_destroy;
    public int animation_time;
}
