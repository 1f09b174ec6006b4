/*
 * Holds one battle news entry with both players' ids and names, result codes, winnings and a
 * date_time kept as a string.
 */
using UnityEngine;

public class UTB_NewsBO
{
    public int id;
    public string player_name;
    public int player_id;
    public int battle_result;
    public int opponent_player_id;
    public string opponent_player_name;
    public int success_type;
    public int achieved_percentage;
    public string message;
    public int cash_win;
    public int medal_win;
    public string date_time;
    public int is_revenge;
}
