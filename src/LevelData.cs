/// <summary>
/// One level's settings from the save file: speed, per-type box counts (which Spawner counts down),
/// their total, and the stars achieved.
/// </summary>
public class LevelData
{
    public float levelSpeed;
    public int box1Count;
    public int box2Count;
    public int box3Count;
    public int box4Count;
    public int box5Count;
    public int box6Count;
    public int box7Count;
    public int box8Count;
    public int totalBoxes;
    public int achievedStars;
}
