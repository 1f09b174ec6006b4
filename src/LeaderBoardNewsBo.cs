// One line of battle news shown under the leaderboard.
public class LeaderBoardNewsBo
{
    public int id;
    public string message;
}
