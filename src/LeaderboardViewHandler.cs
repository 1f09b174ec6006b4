using System.Collections.Generic;
using UnityEngine;

// The garage's leaderboard panel: the monthly standings, the time left and reward of the month, and the news.
public class LeaderboardViewHandler : MonoBehaviour
{
    public TextMesh monthlyTime;
    public TextMesh monthlyReward;
    public TextMesh[] rows;
    public TextMesh[] newsRows;

    LeaderBoard board;

    public void SetupLeaderboard(LeaderBoard board, long remainingSeconds, int reward, int newsCount, List<LeaderBoardNewsBo> news)
    {
        this.board = board;
        monthlyTime.text = UTB_CommonMethods.GetTimeFromSecends(remainingSeconds);
        monthlyReward.text = reward.ToString();
        for (int i = 0; i < newsRows.Length; i++)
        {
            newsRows[i].text = i < newsCount && i < news.Count ? news[i].message : string.Empty;
        }
        OnMonthlyPressed();
    }

    // Shows the monthly standings, or that they could not be loaded.
    public void OnMonthlyPressed()
    {
        for (int i = 0; i < rows.Length; i++)
        {
            if (board == null)
            {
                rows[i].text = i == 0 ? "Leaderboard not available" : string.Empty;
            }
            else if (board.categories.Count > 0 && i < board.categories[0].players.Count)
            {
                LeaderBoard.Player player = board.categories[0].players[i];
                rows[i].text = player.player_rank + ". " + player.player_name + " " + player.player_points;
            }
            else
            {
                rows[i].text = string.Empty;
            }
        }
    }
}
