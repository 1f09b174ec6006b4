/*
 * Holds one headquarters' state as public fields: cash, energy, upgrade, placement, health,
 * position, shield and timer values, plus links to its next-level figures, its items and the items
 * unlocked next. Only next_hq_info and next_unlock_items carry NullValueHandling.Ignore, so
 * Newtonsoft.Json omits them when null. A null user_items is written as JSON null.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class UTB_HQInfoBO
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
    public int max_allowed_unit_count;
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public UTB_HQNextLevelInfoBO next_hq_info;

    /// <summary>
    /// Without the Ignore attribute, a JSON null sets this list to null rather than leaving it
    /// unchanged, so readers must check for null before iterating.
    /// </summary>
    public List<UTB_ItemInfoBO> user_items;

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<UTB_UnlockedItemBO> next_unlock_items;
    public int is_destroy;
    public int animation_time;
}
