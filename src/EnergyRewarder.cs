/// <summary>
/// Energy given after a won level (WinWin shows "-1", the energy Play took, when it is 0): a
/// three-star win gives that energy back. Levels below 5 are played from the start without the
/// shop, so nothing was taken and nothing is given.
/// </summary>
public class EnergyRewarder
{
    private const int FirstLevelWithShop = 5;

    private int _levelNum;

    public EnergyRewarder(int levelNum)
    {
        _levelNum = levelNum;
    }

    public int getRewardEnergy(int stars)
    {
        if (_levelNum < FirstLevelWithShop)
        {
            return 0;
        }
        return stars >= 3 ? 1 : 0;
    }
}
