/*
 * Holds one unit on another player's map as plain fields, with the same stats, position, upgrade,
 * placement, recovery, timer and payout fields as UTB_ItemInfoBO. It has no store_meta_id,
 * current_reload_time, tank_subtype_name, is_on_map or nested next-level entry. Values are copied
 * in as received, with no checks between fields.
 */
using UnityEngine;
using Newtonsoft.Json;

public class UTB_OpponentItemInfoBO
{
    public int item_id;        
    public string name;       
    public string category_name;       
    public int item_behaviour;            
    public string prefeb_id;               
    public string image_url;           
    public int unlock_at_hq_level;     
    public float attack;               
    /// <summary>
    /// current_health and max_health are independent fields; nothing keeps current_health within 0
    /// to max_health.
    /// </summary>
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
    
    public int is_available;

    public int mode_regule_or_base;

    /// <summary>
    /// Ties the unit to a headquarters by id; nothing here checks it against
    /// UTB_OpponentHQInfoBO.hq_id.
    /// </summary>
    public int hq_id; 
    
    //Timer_details
    public int timer_type;
    public int remaining_time;



    /// <summary>
    /// Extra coin computed for this unit in combat 
    /// </summary>
    public int percentage_added_in_result;
    public float cash_gain_on_destroy;
    public int strong_against_id;
    public int strong_against_type;
    public float strong_against_rate;
    public int is_destroy;
    public int animation_time;
}
