/*
 * Describes one purchasable product for Json.NET: sku, price as text, name, description and icon
 * URL. Null properties are omitted on write, and JSON nulls are ignored on read.
 */
using Newtonsoft.Json;

public class IAPDefinationBO
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string sku { get; set; }

    /// <summary>
    /// consumable is an int rather than a bool; a JSON null here is skipped and leaves it at 0.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int consumable { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string price { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string name { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string description { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string icon_url { get; set; }
}
