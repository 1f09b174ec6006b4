/*
 * Holds one player's record as flat public fields that Newtonsoft.Json reads and writes under
 * their own names: player data, stronghold values with the sh_ prefix, resources, combat stats,
 * five ally slots, timers and a block of tuning values. Every field carries
 * NullValueHandling.Ignore. On input, a JSON null is skipped and the field keeps its initializer.
 * On output, null strings, arrays or the avatar reference are left out. Numeric fields can never
 * be null, so they are always written.
 */
using Newtonsoft.Json;
/// <summary>
/// Has no constructor, so Newtonsoft.Json builds it with the default one, which runs the field
/// initializers below before any JSON values are applied.
/// </summary>
public class PlayerInfoBOPrev
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_id;
    /// <summary>
    /// Null is dropped from output, so serializing with this unset produces JSON with no
    /// verification_key member at all.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string verification_key;

    /// Player detail
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string name;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string email;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string password;
    /// <summary>
    /// Defaults to 0.0, and a missing or null value also leaves 0.0, which reads the same as a real
    /// position at latitude 0.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public double player_lat;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public double player_lon;

    /// StrongHold detail
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public double sh_lat;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public double sh_lon;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int sh_level;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int sh_hp;
    /// <summary>
    /// Nothing here keeps sh_hp at or below sh_hp_max, or either one non-negative; both hold
    /// whatever was assigned or received.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int sh_hp_max;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int sh_attack;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int sh_defence;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int sh_attack_mn;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int sh_defence_mn;

    /// Player's other information
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string gender;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string nationality;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string social_id;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string social_type;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string social_access_token;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string device_token_ios;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string device_token_and;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int status;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string created_on;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string updated_on;
    /// <summary>
    /// Kept as a string, unlike the int level and currency fields, so comparing it with
    /// player_xp_max needs parsing first; a plain string comparison puts "90" after "100".
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_xp;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_xp_max;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_rarity;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_level;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_gold;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_gems;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_hp;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_sp;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_wp;
    /// <summary>
    /// The hp, sp and wp values each come as current, max and level_min ints, with separate float
    /// restore and string timer fields further down; none are linked or clamped within this class.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_hp_max;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_sp_max;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_wp_max;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_hp_level_min;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_sp_level_min;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_wp_level_min;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_attack_phy;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_attack_men;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_defence_phy;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_defence_men;
    /// <summary>
    /// Allies occupy five fixed slots, each an id and a health int; there is no list, so the slot
    /// count is set by these fields, and an unset slot reads 0 for both.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley1_id;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley1_health;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley2_id;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley2_health;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley3_id;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley3_health;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley4_id;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley4_health;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley5_id;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int player_alley5_health;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int npc_monster_id;      //battle with NPC
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_hp_timer;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_sp_timer;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_wp_timer;
    /// <summary>
    /// Null until set; a JSON null leaves it null and it is omitted from output while null, so
    /// readers of avatar must check it.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public AvatarsBO avatar;      //avatar 
    /// <summary>
    /// Starts at 1.0 rather than 0, so an object created in code, or loaded from JSON lacking this
    /// key or giving null, keeps 1.0; the sp and wp modifiers below follow the same rule.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float combat_hp_loss_modifier = 1.0f;          //combat Modifiers
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float combat_sp_loss_modifier = 1.0f;          //combat Modifiers
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float combat_wp_loss_modifier = 1.0f;          //combat Modifiers
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float active_zone_in_meters;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float stronghold_active_zone_in_meters;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string player_icon;  //player avatar current icon
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int achievement_unlock;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int income_available;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float player_hp_restore;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float player_wp_restore;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float player_sp_restore;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float sh_hp_restore;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float refresh_after;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int is_hidden;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int prestige_option;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int total_levels;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int current_prestige;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int prev_id;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int tutorial_complete;



    #region "alo"
    /// <summary>
    /// The four rarity costs step up by one per tier (2, 3, 4 and 5) and keep these values when the
    /// JSON omits or nulls them; a JSON number replaces them.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int common_rarity_cost = 2;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int uncommon_rarity_cost = 3;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int rare_rarity_cost = 4;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int ultrarare_rarity_cost = 5;
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int min_attack_in_combat = 1;
    /// <summary>
    /// Ten entries: playerAttackPercentages[2] reads 90 and [9] reads 25, and index 10 or more
    /// throws IndexOutOfRangeException. A JSON array replaces the whole table, so its length can
    /// differ from this default.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float[] playerAttackPercentages = new float[] { 100, 100, 90, 80, 70, 60, 50, 40, 25, 25 };
    /// <summary>
    /// Nine entries, one fewer than the player table: enemyAttackPercentages[8] is 25 and [9]
    /// throws, so the same index cannot be assumed valid in both tables.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float[] enemyAttackPercentages = new float[] { 100, 100, 90, 80, 70, 60, 50, 40, 25 };

    #endregion

}
