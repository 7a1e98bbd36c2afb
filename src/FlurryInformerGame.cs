/*
 * Extends the analytics value table with in-level values read from BirdController, CounterTypes
 * and ScoreController. It also reads per-level attempt counters kept in PlayerPrefs. Each
 * construction counts as a new attempt for the selected level, both overall and for its goal. A
 * first win resets the overall counter.
 */
using UnityEngine;

public class FlurryInformerGame : FlurryInformer
{
    private BirdController _birdController;
    private CounterTypes _counterTypes;

    /// <summary>
    /// The parameterless base constructor is used, so the base getters are registered explicitly
    /// before this class's own. GlobalDataKeeper.runtime.selectedLevel must be set, because the
    /// attempt counters read it.
    /// </summary>
    public FlurryInformerGame(FlurryTimers timers, BirdController birdController, CounterTypes counterTypes)
    {
        base.initGeters();
        initGeters();
        this._birdController = birdController;
        this._counterTypes = counterTypes;
        _timers = timers;

        // Increments "AttemptNum<level>", and the next line increments "GoalAttemptNum<level>".
        setUpAttempt();//костыль чтобы высчитывать число попыток  успеха и неудачи
        setUpAttempt("Goal"); 
    }

    /// <summary>
    /// Hides the base method instead of overriding it, so the base.initGeters() call in the
    /// constructor registers only the base getters and this call adds the rest.
    /// </summary>
    protected void initGeters()
    {
        _valueGeters.Add(Parameter.Pop_Bubbles_Left, getPopBubblesLeft);
        _valueGeters.Add(Parameter.Bubbles_Left, getBubblesLeft);
        _valueGeters.Add(Parameter.Bubbles_Used, getBubblesUsed);
        _valueGeters.Add(Parameter.Time_Spent, getSpentOnLevelTime);
        _valueGeters.Add(Parameter.Score, getScore);
        _valueGeters.Add(Parameter.Attempts, getAttempts);
        _valueGeters.Add(Parameter.GoalAttempts, getGoalAttempts);
    }

    /// <summary>
    /// Deletes the level's "AttemptNum" key and then stores 1, so counting restarts after the win.
    /// The goal counter is untouched.
    /// </summary>
    public override void setUpOnFirstWinning()
    {
        setUpAttempt("", true);
    }

    /// <summary>
    /// The key is prefix + "AttemptNum" + level, e.g. "GoalAttemptNum4" for level 4. A missing key
    /// reads as 0, so the first call stores 1.
    /// </summary>
    private void setUpAttempt(string prefix = "", bool withDelete = false)
    {
        int currentlevel;
        string nameOfAttempt;
        int attemptNum;

        currentlevel = GlobalDataKeeper.runtime.selectedLevel.num;
        nameOfAttempt = prefix + "AttemptNum" + currentlevel.ToString();
        if (withDelete)
        {
            PlayerPrefs.DeleteKey(nameOfAttempt);
        }
        attemptNum = PlayerPrefs.GetInt(nameOfAttempt, 0);
        PlayerPrefs.SetInt(nameOfAttempt, attemptNum + 1);
    }

    private string getPopBubblesLeft()
    {
        string result;

        result = _counterTypes.getCountBubblesInGrid().ToString();
        return result;
    }

    private string getBubblesLeft()
    {
        string result;

        result = _birdController.getCountAvailableBubble().ToString();
        return result;
    }

    private string getBubblesUsed()
    {
        string result;

        result = _birdController.getCountUsedBubbles().ToString();
        return result;
    }

    private string getSpentOnLevelTime()
    {
        string result;
        int time;

        time = _timers.getTimeSpentOnLevel();
        time = MathUtil.roundOff(time, 10);
        result = time.ToString();
        return result;
    }

    private string getScore()
    {
        string result;
        int score;

        score = ScoreController.runtime.getScore();
        score = MathUtil.roundOff(score, 500);
        result = score.ToString();
        return result;
    }

    private string getAttempts()
    {
        int currentlevel;
        string nameOfAttempt;
        int attemptNum;

        currentlevel = GlobalDataKeeper.runtime.selectedLevel.num;
        nameOfAttempt = "AttemptNum" + currentlevel.ToString();
        // Defaults to 1 when nothing is stored, which matches the value the first setUpAttempt
        // call writes.
        attemptNum = PlayerPrefs.GetInt(nameOfAttempt, 1);
        return attemptNum.ToString();
    }

    private string getGoalAttempts()
    {
        int currentlevel;
        string nameOfAttempt;
        int attemptNum;

        currentlevel = GlobalDataKeeper.runtime.selectedLevel.num;
        nameOfAttempt = "GoalAttemptNum" + currentlevel.ToString();
        attemptNum = PlayerPrefs.GetInt(nameOfAttempt, 1);
        return attemptNum.ToString();
    }
}
