/*
 * One leaderboard category for Json.NET: its name and base, plus the ranked players list, which
 * stays null when the JSON omits it or sends null.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
public class LeaderBoardBO
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string category_name { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string category_base { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<LeaderBoardItemBO> players { get; set; }
}
