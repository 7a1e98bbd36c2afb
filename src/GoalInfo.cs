/// <summary>
/// A level's optional goal. GoalsController reads type and param; the windows show text.
/// </summary>
public class GoalInfo
{
    /// <summary>
    /// Same order and values as GoalsController's own enum, which it casts from.
    /// </summary>
    public enum GoalType
    {
        None = 0,
        rowPop,
        dontPopColor,
        bounceShoot,
        dontSwap,
        popAllColor
    }

    public GoalType type = GoalType.None;

    /// <summary>
    /// rowPop: shots in a row that pop something. dontPopColor / popAllColor: a bubble code, or
    /// "N*" for the codes N0 to N7.
    /// </summary>
    public string param = string.Empty;

    public string text = string.Empty;

    /// <summary>
    /// Kept in PlayerPrefs by GlobalDataKeeper.
    /// </summary>
    public bool isCompleted;
}
