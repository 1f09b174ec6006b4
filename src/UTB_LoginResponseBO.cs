/*
 * Newtonsoft's ToObject fills it from the login reply's data, matching each public field to its
 * JSON key by name. A key the reply lacks leaves its field at its default, such as null for the
 * lists.
 */
using System.Collections.Generic;

// Login reply: the session and everything the game keeps about the player.
public class UTB_LoginResponseBO
{
    /// <summary>
    /// Login copies this into UTB_ServerConstants.SessionID as soon as the reply is read.
    /// </summary>
    public string session_id;
    public UTB_PlayerInfoBO player_info;
    public UTB_HQInfoBO hq_info;
    public List<UTB_ItemCategoryBO> store_items;
    public List<UTB_ItemsMaxCountBO> items_max_count;
    public List<UTB_InappOfferBO> inapp_offers;
    public List<UTB_GameOfferBO> game_offers;
    public List<UTB_AchievementsBO> achievements;
    public UTB_DailyGiftBO daily_gift;
    public UTB_GameSettings game_settings;
    public List<UTB_NewsBO> news_offensive;
    public List<UTB_NewsBO> news_defensive;
    public List<UTB_NewsMessageBO> news_messages;
}
