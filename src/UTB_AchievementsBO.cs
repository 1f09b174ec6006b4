/*
 * Carries one achievement's data as auto-properties that Newtonsoft.Json maps by property name.
 * With NullValueHandling.Ignore, the string members title and description are dropped from output
 * when null and skipped on a JSON null, while the int members are always written.
 */
using Newtonsoft.Json;

public class UTB_AchievementsBO
{
    #region Properties
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int id { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int type { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string title { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int status { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string description { get; set; }
    /// <summary>
    /// No check keeps current_count within max_count; both hold whatever the JSON supplies.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int current_count { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int max_count { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int reward_type { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int reward_value { get; set; }
    #endregion
}
