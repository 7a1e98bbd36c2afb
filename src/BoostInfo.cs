/// <summary>
/// Names of the boosts and of the currencies they are paid with. Level files name boosts by Type.
/// </summary>
public static class BoostInfo
{
    /// <summary>
    /// The wheel passes these as ints to BoostController, so the order is part of the contract.
    /// </summary>
    public enum Type
    {
        B_LONG_LINE,
        B_EXTRA_BBLS,
        B_DOUBLE_SCORE,
        B_3_BUBBLE_SWAP,
        B_ANTI_BATS,
        B_MATCHING_BUBBLES,
        B_BREAK_STONE,
        B_BOMB_BUBBLE,
        B_ANTITOXIN,
        B_BABY_BARRIER,
        B_DOOM_PROOF,
        B_UNDO,
        EMPTY
    }

    public enum CurrencyType
    {
        Gems,
        Bananas
    }
}
