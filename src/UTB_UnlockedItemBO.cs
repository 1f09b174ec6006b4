/*
 * Describes one item type with display fields, type codes and a count;
 * UTB_HQInfoBO.next_unlock_items holds a list of these.
 */
using UnityEngine;
using Newtonsoft.Json;

public class UTB_UnlockedItemBO
{
    public string name;       
    public string category_name;                  
    public string prefeb_id;               
    public string image_url;           
    public int item_type;//unique to item only
    public int item_sub_type;      

    public int count;                
}
