/*
 * Holds one store item's catalogue data as plain public fields; UTB_ItemCategoryBO lists these in
 * store_subcategory. It has no position, current health, upgrade-cost or timer fields.
 */
using UnityEngine;
using Newtonsoft.Json;

public class UTB_ItemInfoStoreBO
{
    public int item_id;           
    public string name;       
    public string category_name;       
    public int item_behaviour;            
    public string prefeb_id;               
    public string image_url;           
    public int unlock_at_hq_level;     
    public float attack;  
    public float max_health;           
    public int item_type;//unique to item only
    public int item_sub_type;      

    public float fire_rate;
    public float fire_range;
    public float move_speed;
    public float reload_time;
    public int current_upgrade_level;
    public int max_upgrade_level;              
    public int placement_cost;
    public int placement_xp;
    public int placement_time;

    /// <summary>
    /// Qty of this item can be purchased by  user
    /// </summary>
    public int is_available;
    /// <summary>
    /// Text here, whereas UTB_ItemInfoBO holds an int mode_regule_or_base, so moving a value
    /// between the two needs a conversion.
    /// </summary>
    public string mode;
    public string tank_subtype_name;
    public int strong_against_id;
    public int strong_against_type;
    public float strong_against_rate;
}
