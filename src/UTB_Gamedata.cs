/*
 * Holds static shared slots for offers, achievements, the daily gift and settings. Each one stays
 * null until some code assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UTB_GameData
{

    public static List<UTB_InappOfferBO> INAPP_OFFERS = null;
    public static List<UTB_GameOfferBO> GAME_OFFERS = null;
    public static List<UTB_AchievementsBO> ACHIEVEMENTS = null;
    public static UTB_DailyGiftBO DAILYGIFT_INFO = null;
    public static UTB_GameSettings GAME_SETTINGS = null;

}
