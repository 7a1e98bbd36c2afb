/*
 * Counts three durations in seconds for analytics: time since first launch, time since the last
 * opened level, and time spent in the current level. A one-second Invoke loop advances all three.
 * init must run before the getters, which otherwise log an error and return 0. The first two
 * counters are restored from PlayerPrefs at init and saved on destroy.
 */
using UnityEngine;

public class FlurryTimers : MonoBehaviour
{
    private int _timeSpent;
    private int _timeFirstAwake;
    private int _timeBetweenLevel;
    private bool _alredyInit;

    public void init()
    {
        if (_alredyInit)
        {
            return;
        }
        _alredyInit = true;
        initFirstAwake();
        initBetweenLevel();
        initSpent();
        // Starts the tick; OnOneSecond schedules itself again, so each tick adds one second to all
        // three counters.
        Invoke("OnOneSecond", 1f);
    }

    void OnOneSecond()
    {
        // Cancelling first leaves only one pending call, even if another was already queued.
        CancelInvoke("OnOneSecond");
        _timeSpent += 1;
        _timeFirstAwake += 1;
        _timeBetweenLevel += 1;
        Invoke("OnOneSecond", 1f);
    }

    void OnDestroy()
    {
        if (!_alredyInit)
        {
            return;
        }
        // First-launch time is saved in whole minutes, so partial minutes are lost; e.g. 150
        // seconds is saved as 2 and restored as 120.
        PlayerPrefs.SetInt("timeonfirstawake", _timeFirstAwake / 60);
        PlayerPrefs.SetInt("timebetweenlvl", _timeBetweenLevel);
    }

    public int getTimeFromFirstAwake()
    {
        if (!_alredyInit)
        {
            Debug.LogError("Class FlurryTimer not init");
            return 0;
        }
        return _timeFirstAwake / 60;
    }

    public int getTimeFromBetweenLevel()
    {
        if (!_alredyInit)
        {
            Debug.LogError("Class FlurryTimer not init");
            return 0;
        }
        return _timeBetweenLevel;
    }

    public int getTimeSpentOnLevel()
    {
        if (!_alredyInit)
        {
            Debug.LogError("Class FlurryTimer not init");
            return 0;
        }
        return _timeSpent;
    }

    public void openedNewLevel()
    {
        if (!_alredyInit)
        {
            return;
        }
        _timeBetweenLevel = 0;
    }

    public void startLevel()
    {
        if (!_alredyInit)
        {
            return;
        }
        _timeSpent = 0;
    }

    private void initFirstAwake()
    {
        int itemInt;
        _timeFirstAwake = 0;
        itemInt = PlayerPrefs.GetInt("timeonfirstawake", 0);
        _timeFirstAwake = itemInt*60;
    }

    private void initBetweenLevel()
    {
        int itemInt;

        itemInt = PlayerPrefs.GetInt("timebetweenlvl", 0);
        _timeBetweenLevel = itemInt;
    }

    private void initSpent()
    {
        _timeSpent = 0;
    }
}
