/*
 * Builds the string values attached to analytics events by mapping each Parameter to a getter that
 * reads live game state. When GlobalDataKeeper.runtime is null, the getters fall back to
 * PlayerPrefs. The constructor that takes FlurryTimers fills the getter table. Callers then pass
 * an array of parameters to getDictionaryParametersAndValues, which returns pairs keyed by the
 * enum name. Parameters with no registered getter yield empty strings. Reading Goals also clears
 * the stored list of completed goals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlurryInformer
{
    /// <summary>
    /// Used by the time getters. The parameterless constructor leaves it null, so a subclass must
    /// set it itself.
    /// </summary>
    protected FlurryTimers _timers;

    public enum Parameter
    {
        Bubbles_Used,
        Time_Spent,
        Between_Lvl_Time,
        Score,
        Soft_Currency,
        Hard_Currency,
        Energy,
        Attempts,
        GoalAttempts,
        Progress_Level,
        Goals,
        Bubbles_Left,
        Level,
        Pop_Bubbles_Left,
        Time,
        Screen_Reference,
        Bought,
        Price,
        Refill,
        Currency,
        Jewels_Given
    }
    protected delegate string getValueDelegate();
    /// <summary>
    /// Parameter-to-getter table. Add throws on a duplicate key, so each parameter may be
    /// registered only once across this class and its subclasses.
    /// </summary>
    protected Dictionary<Parameter, getValueDelegate> _valueGeters = new Dictionary<Parameter, getValueDelegate>();

    /// <summary>
    /// Leaves the getter table empty and the timers unset; FlurryInformerGame relies on this and
    /// fills both itself.
    /// </summary>
    public FlurryInformer()
    {
    }

    public FlurryInformer(FlurryTimers timers)
    {
        this._timers = timers;
        initGeters();
    }

    protected void initGeters()
    {
        _valueGeters.Add(Parameter.Soft_Currency, getSoftCurrency);
        _valueGeters.Add(Parameter.Hard_Currency, getHardCurrency);
        _valueGeters.Add(Parameter.Energy, getEnergyCurrency);
        _valueGeters.Add(Parameter.Level, getCurrentLevelNumber);
        _valueGeters.Add(Parameter.Progress_Level, getProgressLevelNumber);
        _valueGeters.Add(Parameter.Refill, getRefilCount);
        _valueGeters.Add(Parameter.Between_Lvl_Time, getBetweenTime);
        _valueGeters.Add(Parameter.Time, getTime);
        _valueGeters.Add(Parameter.Goals, getGoalsNumber);
    }

    /// <summary>
    /// Returns one string per requested parameter in the same order, so results stay aligned with
    /// the input. A parameter without a getter logs an error and yields an empty string instead of
    /// throwing.
    /// </summary>
    public virtual string[] getValues(Parameter[] parameters)
    {
        int lenParameters;
        Parameter param;
        string[] result;

        lenParameters = parameters.Length;
        result = new string[lenParameters];
        for (int i = 0; i < lenParameters; i++)
        {
            param = parameters[i];
            if (_valueGeters.ContainsKey(param))
            {
                result[i] = _valueGeters[param]();
            }
            else
            {
                Debug.LogError("Not choise Get method for parameter: " + param.ToString());
                result[i] = string.Empty;
            }
        }
        return result;
    }

    /// <summary>
    /// Keys are the enum names, e.g. Parameter.Soft_Currency becomes "Soft_Currency". Passing the
    /// same parameter twice makes Dictionary.Add throw.
    /// </summary>
    public virtual Dictionary<string, string> getDictionaryParametersAndValues(Parameter[] parameters)
    {
        string[] values;
        Dictionary<string, string> result;
        int len;

        values = getValues(parameters);
        result = new Dictionary<string, string>();
        len = parameters.Length;
        for (int i = 0; i < len; i++)
        {
            result.Add(parameters[i].ToString(), values[i]);
        }
        return result;
    }

    /// <summary>
    /// Does nothing here; FlurryInformerGame overrides it to restart the attempt count after a win.
    /// </summary>
    public virtual void setUpOnFirstWinning()
    {
        
    }

    private string getSoftCurrency()
    {
        string result;
        int value;

        if (GlobalDataKeeper.runtime == null)
        {
            value = PlayerPrefs.GetInt("bananas", 0);
        }
        else
        {
            value = GlobalDataKeeper.runtime.bananas;
        }
        // The value goes through MathUtil.roundOff with 500 before it is reported, while hard
        // currency uses 10.
        value = MathUtil.roundOff(value, 500);
        result = value.ToString();
        return result;
    }

    private string getHardCurrency()
    {
        string result;
        int value;

        if (GlobalDataKeeper.runtime == null)
        {
            value = PlayerPrefs.GetInt("gems", 0);
        }
        else
        {
            value = GlobalDataKeeper.runtime.gems;
        }
        value = MathUtil.roundOff(value, 10);
        result = value.ToString();
        return result;
    }

    private string getEnergyCurrency()
    {
        string result;

        if (GlobalDataKeeper.runtime == null)
        {
            // Defaults to 5 when nothing is stored, and getRefilCount counts against the same 5.
            result = PlayerPrefs.GetInt("energy", 5).ToString();
        }
        else
        {
            result = GlobalDataKeeper.runtime.energy.ToString();
        }
        return result;
    }

    private string getProgressLevelNumber()
    {
        string result;

        // Falls back to the stored preference when either the runtime or its levelToPlay is null.
        if (GlobalDataKeeper.runtime == null || GlobalDataKeeper.runtime.levelToPlay == null)
        {
            result = PlayerPrefs.GetInt("levelToPlay", 1).ToString();
        }
        else
        {
            result = GlobalDataKeeper.runtime.levelToPlay.num.ToString();
        }
        return result;
    }

    private string getCurrentLevelNumber()
    {
        string result;

        // Reads the selected level instead of levelToPlay, but falls back to the same levelToPlay
        // preference.
        if (GlobalDataKeeper.runtime == null || GlobalDataKeeper.runtime.selectedLevel == null)
        {
            result = PlayerPrefs.GetInt("levelToPlay", 1).ToString();
        }
        else
        {
            result = GlobalDataKeeper.runtime.selectedLevel.num.ToString();
        }
        return result;
    }

    private string getTime()
    {
        string result;

        // Reports minutes since first launch, since FlurryTimers divides its second count by 60.
        result = _timers.getTimeFromFirstAwake().ToString();
        return result;
    }

    private string getBetweenTime()
    {
        string result;
        int time;

        time = _timers.getTimeFromBetweenLevel();
        time = MathUtil.roundOff(time, 10);
        result = time.ToString();
        return result;
    }

    /// <summary>
    /// Merges level numbers stored by FlurryHandler.GetGoalCompleted with the indices of runtime
    /// levels whose goal is completed, then joins them with commas. Example: stored [3] with
    /// completed goals at indices 0 and 3 gives the list [3, 0], which becomes "3,0".
    /// </summary>
    private string getGoalsNumber()
    {
        string result;
        int[] goalsCompleted;
        List<int> list;
        GoalInfo goal;

        goalsCompleted = null;
        list = new List<int>();
        if (PlayerPrefs.HasKey("goalsCompleted"))
        {
            goalsCompleted = PlayerPrefsX.GetIntArray("goalsCompleted");
        }
        if (goalsCompleted != null)
        {
            for (int i = 0; i < goalsCompleted.Length; i++)
            {
                list.Add(goalsCompleted[i]);
            }
        }
        // Runtime levels are added only while the list holds fewer than five entries; stored
        // entries are not capped.
        for (int i = 0; GlobalDataKeeper.runtime != null && list.Count<5 && i < GlobalDataKeeper.runtime.levels.Count; i++)
        {
            goal = GlobalDataKeeper.runtime.levels[i].staticInfo.goal;
            if (goal.isCompleted && !list.Contains(i))
            {
                list.Add(i);
            }
        }
        if (list.Count == 0)
        {
            result = string.Empty;
        }
        else
        {
            result = list[0].ToString();
        }
        for (int i = 1; i < list.Count; i++)
        {
            result += "," + list[i].ToString();
        }
        // The stored list is deleted every time this value is read, so the next report shows only
        // goals stored after this one.
        PlayerPrefs.DeleteKey("goalsCompleted");
        return result;
    }

    private string getRefilCount()
    {
        string energy;
        int refillCount;
        string result;

        energy = getEnergyCurrency();
        // Counts the missing energy against 5; e.g. energy "2" gives "3".
        refillCount = 5 - int.Parse(energy);
        result = refillCount.ToString();
        return result;
    }
}
