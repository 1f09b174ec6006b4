// One level of an episode of the offline missions.
public class LevelData
{
    public int episode;
    public int level;
}
