/*
 * Holds one avatar record for Json.NET. Every field ignores nulls, so null strings are left out
 * when written and JSON nulls are skipped when read.
 */
using Newtonsoft.Json;

public class AvatarsBO
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int avatar_id;

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string avatar_name;

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string avatar_url;

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string avatar_thumb;

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string avatar_gender;
}
