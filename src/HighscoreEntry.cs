/// <summary>
/// One row of a level's score board.
/// </summary>
public class HighscoreEntry
{
    public string playerName;
    public int score;
}
