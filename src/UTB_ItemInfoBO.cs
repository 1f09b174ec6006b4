using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// A unit or building owned by the player. Field names, including prefeb_id and upgrade_freez_time,
/// must match the JSON keys exactly.
/// </summary>
public class UTB_ItemInfoBO
{
    public int item_id;
    public int store_meta_id;      
    public string name;       
    public string category_name;       
    public int item_behaviour;            
    public string prefeb_id;               
    public string image_url;           
    public int unlock_at_hq_level;     
    public float attack;               
    public float current_health;       
    public float max_health;           
    public int item_type;//unique to item only
    public int item_sub_type;      
    public float coordinate_x;
    public float coordinate_y;
    public float coordinate_z;
    public float fire_rate;
    public float fire_range;
    public float move_speed;
    public float reload_time;
    /// <summary>
    /// The current reload time sits beside the full reload_time, so both can be held at once
    /// without recomputing one from the other.
    /// </summary>
    public float current_reload_time;
    public int current_upgrade_level;
    public int max_upgrade_level;              
    public int required_hq_level_to_upgrade;
    public float upgrade_cost;  
    public float upgrade_time;
    public int upgrade_xp;
    public float upgrade_freez_time;
    public float rush_multiplying_factor;
    public int placement_cost;
    public int placement_xp;
    public int placement_time;

    public float recovery_time;
    public float recovery_cost;
    public float rearm_cost;
    
    /// <summary>
    /// Qty of this item can be purchased by user
    /// </summary>
    public int is_available;

    public int mode_regule_or_base;
    
    public int hq_id; 
    
    //Timer_details
    public int timer_type;
    public int remaining_time;

    //Flag to indicate unit is on map
    public int is_on_map;

   
    
    /// <summary>
    /// The member is of this same type, so data can nest one level per upgrade. It is null and
    /// omitted when there is no upgrade.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public UTB_ItemInfoBO next_unit_info; // next unit info if user is upgrading current building
    /// <summary>
    /// Extra coins computed for this unit in combat 
    /// </summary>
    public int percentage_added_in_result;

    public float cash_gain_on_destroy;
    public string tank_subtype_name;
    public int strong_against_id;
    public int strong_against_type;
    public float strong_against_rate;
    public int is_destroy;
    public int animation_time;
}
