/// <summary>
/// One star of a level: the score that earns it and the bananas it pays.
/// </summary>
public class XMLStarInfo
{
    public int nedeedPoints;
    public int gainedBananas;
}
