/*
 * Holds one item record for Json.NET: id, name and detail text, category id and name, four attack
 * and defence stats, gold and gem prices, image strings, layer, rarity, level and an equipped
 * value. Every property ignores nulls, so null strings are omitted on write, and a JSON null for
 * an int property is skipped on read, leaving it at 0.
 */
using UnityEngine;
using Newtonsoft.Json;


public class ItemBO
{

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int item_id { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string item_name { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string item_detail { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int count { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int item_cat_id { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int physical_attack { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int physical_defence { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int mental_attack { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int mental_defence { get; set; }

    /// <summary>
    /// The two prices are separate ints, so an item can carry a gold price, a gem price or both.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int price_gold { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int price_gem { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string item_thumbnail { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int layer { get; set; }

    /// <summary>
    /// rarity is free text; no set of allowed values is checked here.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string rarity { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int level { get; set; }

    /// <summary>
    /// is_equiped is an int rather than a bool, and a JSON null leaves it at 0.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int is_equiped { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string itemimage { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string category_name { get; set; }
}
