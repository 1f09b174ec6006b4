using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
/// <summary>
/// Store category. Its items arrive nested in store_subcategory, which is null if the key is
/// absent.
/// </summary>
public class UTB_ItemCategoryBO
{
    public int id;
    public string name;
    public int type;
    public string description;
    
    /// <summary>
    /// //published items are in store_subcategory
    /// </summary>
    public List<UTB_ItemInfoStoreBO> store_subcategory;
}
