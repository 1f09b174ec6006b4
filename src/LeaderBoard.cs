using System.Collections.Generic;

// The server's leaderboard: the player's score against the tier thresholds and the monthly standings.
public class LeaderBoard
{
    public int count;
    public int Top1Percent;
    public int Top5Percent;
    public int Top20Percent;
    public int Top50Percent;
    public long MonthlyRemainingSeconds;
    public int MonthlyRewardLeaderBoard;
    public List<Category> categories = new List<Category>();

    public class Category
    {
        public string category_name;
        public List<Player> players = new List<Player>();
    }

    public class Player
    {
        public string player_rank;
        public string player_name;
        public string player_points;
    }
}
