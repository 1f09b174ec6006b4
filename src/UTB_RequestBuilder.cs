/// <summary>
/// Builds the starting request object and names the request parameter keys. GetRequestObject
/// constructs a fresh UTB_Request on each call with one entry already in call_params, keyed by
/// RequestParamKeys.APIkey. The nested RequestParamKeys class holds only string constants, which
/// serve as the keys for request parameters. Two calls never return the same object.
/// </summary>
public static class  UTB_RequestBuilder {


	/// <summary>
    /// constructs Request object with Api Key
	/// </summary>
	public static UTB_Request GetRequestObject()
	{		
        // The nested initializer calls Add on the call_params collection the new UTB_Request
        // already holds, rather than assigning a new collection, so call_params must be non-null
        // after construction or this line throws NullReferenceException.
        return new UTB_Request(){call_params = {{RequestParamKeys.APIkey, "YOUR_API_KEY"},}};
	}

    /// <summary>
    /// used in assigning values
    /// </summary>
    public static class RequestParamKeys
    {
        /// <summary>
        /// Each value is a const, so code referencing it takes the string at build time; changing a
        /// value needs that code rebuilt as well.
        /// </summary>
        public const string Key_Allies_list = "allies_list";
        
        /// <summary>
        /// Value is PascalCase, unlike the snake_case majority, while reloadedAfter and the InApp
        /// keys use camelCase, so each string must be copied exactly as written.
        /// </summary>
        public const string BuildNumber = "BuildNumber";
        /// <summary>
        /// GetRequestObject uses this key for the entry it adds, so changing its value renames the
        /// parameter every built request starts with.
        /// </summary>
        public const string APIkey = "apikey";
        public const string promocode = "promocode";
        public const string gold_bet = "gold_bet";
        public const string gold_won = "gold_won";
        public const string diceresults = "diceresults";
        public const string pokerresults = "pokerresults";
        public const string tilesresults = "tilesresults";
        
        public const string Social_Type = "social_type";
        public const string Social_ID = "social_id";
        public const string Social_Access_Token = "social_access_token";
        public const string Device_Type = "device_type";
        public const string Device_Token = "device_token";
       

        public const string Player_Name = "name";
        public const string Player_LAT = "player_lat";
        public const string Player_LON = "player_lon";
        /// <summary>
        /// The parameter name is email_address, not the email field name in PlayerInfoBOPrev, and
        /// Player_PASSWORD maps to email_password, so request keys and PlayerInfoBOPrev field names
        /// differ here.
        /// </summary>
        public const string Player_Email = "email_address";
        public const string Player_PASSWORD = "email_password";
        public const string Player_is_new = "is_new";
        public const string Player_Gender = "gender";
        /// <summary>
        /// Same string as avatar_id below, so either constant names one parameter.
        /// </summary>
        public const string Player_AvatarID = "avatar_id";

        /// <summary>
        /// Match the sh_lat and sh_lon field names of PlayerInfoBOPrev.
        /// </summary>
        public const string Stronghold_LAT = "sh_lat";
        public const string Stronghold_LON = "sh_lon";
        public const string avatar_id = "avatar_id";
        public const string use_max = "use_max";

        public const string category_id = "category_id";
        public const string completed = "completed";
       
        public const string amount = "amount";
        public const string Item_id = "item_id";
        public const string Currency_type = "currency_type";
        public const string purchase_count = "purchase_count";
       
        public const string Spent_amount = "spent_amount";
        public const string Spent_Type = "spent_type";
        public const string Spent_For = "spent_for";

       

        public const string player_id = "player_id";

        public const string achievement_reset = "achievement_reset";
        /// <summary>
        /// Holds the same string as amount, so both constants name one parameter.
        /// </summary>
        public const string gold_cost = "amount";
        public const string consider_visit = "consider_visit";

        public const string ally_id = "ally_id";
        public const string allies="allies";
        public const string crystal_id = "crystal_id";
        public const string player_type = "player_type";
        public const string id = "id";
        public const string enhancement_id = "enhancement_id";
        
        public const string player = "player";
        public const string enemy_id = "enemy_id";
        public const string enemyBO = "enemyBO";
        public const string enemy_type = "enemy_type";
        
        public const string type = "type";
        public const string battle_with = "battle_with";
        public const string result = "result";
        public const string battle_detail = "battle_detail";
        
        public const string ReloadedAfter = "reloadedAfter";

        public const string FleeingStatus = "fleeing";
        public const string HideStatus = "hidestatus";
        
        public const string Action = "action";
        public const string AchievementID = "achievement_id";

        public const string invite_bo = "invite_bo";
        
        public const string IsFinalRoom = "is_final";
        public const string CurrentFloor = "current_floor";
        public const string DungeonTime = "dungeon_time";
        public const string player_hit_count = "player_hit_count";
        public const string enemy_hits_count = "enemy_hits_count";
        public const string player_no_damage = "player_no_damage";
        public const string enemy_no_damage = "enemy_no_damage";
       
        public const string InAppSignatureAlias = "signature";
		public const string InAppJSONDataAlias = "jsonData";
		public const string InAppActionTypeAlias = "actionType";
		public const string InAppOrderIDAlias = "orderId";
        public const string InAppMarketAlias = "market";
    }
}
