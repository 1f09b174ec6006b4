/*
 * Holds one daily gift's fields for Newtonsoft.Json. NullValueHandling.Ignore omits a null title
 * or description on output and skips JSON nulls, while the int fields always appear.
 */
using Newtonsoft.Json;

public class UTB_DailyGiftBO
{
    #region Properties
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int id;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string title;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string description;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int reward_type;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int reward_value;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int consective_day_counter;
    #endregion
}
