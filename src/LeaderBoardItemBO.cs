/*
 * One leaderboard row. Rank, id, name and both point values arrive as strings, so sorting or
 * arithmetic needs parsing first, while prestige_count is an int.
 */
using Newtonsoft.Json;

public class LeaderBoardItemBO
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_rank { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_id { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_name { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_points { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_point2 { get; set; }
    /// <summary>
    /// A JSON null here is skipped, leaving prestige_count at 0.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int prestige_count { get; set; }
}
