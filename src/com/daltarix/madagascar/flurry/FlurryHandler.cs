/*
 * Turns game actions such as purchases, finished levels, boosts and goals into named analytics
 * events sent through FlurryWrapper. Awake opens the session. init must then create the
 * FlurryTimers component and the base FlurryInformer before any event method runs. startGameScene
 * and endGameScene swap the in-level informer in and back out. Each event method picks its
 * Parameter list, asks the current informer for name-value pairs, adds event-specific entries and
 * logs the event. Several counters and the completed-goal list live in PlayerPrefs and are shared
 * with FlurryInformer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using com.daltarix.madagascar.inapps;

namespace com.daltarix.madagascar.flurry
{
    public class FlurryHandler : Singleton<FlurryHandler>
    {
        /// <summary>
        /// Replaced on scene changes. The in-level getters exist only between startGameScene and
        /// endGameScene; outside that span those parameters come back empty.
        /// </summary>
        private FlurryInformer _flurryInformer;
        private FlurryTimers _timers;

        public void init()
        {
            // The timers live on this GameObject, so their Invoke loop runs as long as the handler
            // exists.
            _timers = gameObject.AddComponent<FlurryTimers>();
            _timers.init();
            _flurryInformer = new FlurryInformer(_timers);
        }

        public void startGameScene(BirdController birdController, CounterTypes counterTypes)
        {
            // Resets level time before the new informer is built. Constructing FlurryInformerGame
            // also increments the level's attempt counters.
            _timers.startLevel();
            _flurryInformer = new FlurryInformerGame(_timers, birdController, counterTypes);
        }

        public void endGameScene()
        {
            _flurryInformer = new FlurryInformer(_timers);
        }

        void Awake()
        {
            // 600000 ms is ten minutes.
            FlurryWrapper.setContinueSessionMillis(600000);
            FlurryWrapper.StartSession();
        }

        /// <summary>
        /// The dictionary is filled before the wait, so the logged values describe the moment of
        /// the call, not the moment of sending.
        /// </summary>
        IEnumerator SendLogWithDelay(string nameLog, Dictionary<string, string> dictionary, float delay = 10f)
        {
            yield return new WaitForSeconds(delay);
            FlurryWrapper.LogEventWithParametrs(nameLog, dictionary);
        }
        //Buy currency

        public void BuyCurrency(string purchaceName, int index)
        {
            string name;
            FlurryInformer.Parameter[] parameter;
            Dictionary<string, string> list;
            string nameSave;
            string price;
            // Any name other than "bananas" is treated as jewels, and index must be valid for the
            // matching price list.
            if (purchaceName == "bananas")
            {
                nameSave = "buy_currency_b";
                price = purchasesInfo.bananasPrices[index].ToString();
                name = "Bananas";
            }
            else
            {
                nameSave = "buy_currency_j";
                price = purchasesInfo.gemsPrices[index].ToString();
                name = "Jewels";
            }

            parameter = new FlurryInformer.Parameter[]
            {
                FlurryInformer.Parameter.Progress_Level,
                FlurryInformer.Parameter.Soft_Currency,
                FlurryInformer.Parameter.Hard_Currency,
                FlurryInformer.Parameter.Time
            };
            list = _flurryInformer.getDictionaryParametersAndValues(parameter);
            list.Add(FlurryInformer.Parameter.Price.ToString(), price);
            // Two delayed events are sent: a per-currency one named buy_currency_b or
            // buy_currency_j, and a shared buy_currency event that also names the currency.
            StartCoroutine(SendLogWithDelay(nameSave, list));

            parameter = new FlurryInformer.Parameter[]
            {
                FlurryInformer.Parameter.Progress_Level,
                FlurryInformer.Parameter.Soft_Currency,
                FlurryInformer.Parameter.Hard_Currency,
                FlurryInformer.Parameter.Time,
                FlurryInformer.Parameter.Energy
            };
            list = _flurryInformer.getDictionaryParametersAndValues(parameter);
            list.Add(FlurryInformer.Parameter.Currency.ToString(), name);
            list.Add(FlurryInformer.Parameter.Price.ToString(), price);
            StartCoroutine(SendLogWithDelay("buy_currency", list));
        }

        //Level finish

        public void EventPlayedLevel(string nameEvent)
        {
            //nameEvent may be: "win", "lose", "replay"
            FlurryInformer.Parameter[] parameters;
            Dictionary<string, string> list;
            int currentNumLevel;
            string saveLogName;

            parameters = new FlurryInformer.Parameter[]
            {
                FlurryInformer.Parameter.Bubbles_Used,
                FlurryInformer.Parameter.Time_Spent,
                FlurryInformer.Parameter.Between_Lvl_Time,
                FlurryInformer.Parameter.Score,
                FlurryInformer.Parameter.Soft_Currency,
                FlurryInformer.Parameter.Hard_Currency,
                FlurryInformer.Parameter.Energy,
                FlurryInformer.Parameter.Attempts
            };
            // Values are read before the win branch resets the attempt counter and the
            // between-level timer, so the event reports the state as the level ended.
            list = _flurryInformer.getDictionaryParametersAndValues(parameters);
            currentNumLevel = GlobalDataKeeper.runtime.selectedLevel.num;
            if (nameEvent == "win")
            {
                saveLogName = "finish_lvl_";
                // Only the in-level informer acts here, restarting this level's attempt count.
                _flurryInformer.setUpOnFirstWinning();
                _timers.openedNewLevel();
            }
            else if (nameEvent == "lose")
            {
                saveLogName = "lose_level_";
                // Losses are logged without the attempt count.
                list.Remove(FlurryInformer.Parameter.Attempts.ToString());
            }
            else//replay
            {
                // Any name other than "win" or "lose" is logged as a replay.
                saveLogName = "replay_finish_lvl_";
            }
            // The level number is appended, e.g. a win on level 7 logs "finish_lvl_7".
            saveLogName += currentNumLevel.ToString();

            FlurryWrapper.LogEventWithParametrs(saveLogName, list);
        }

        //Buy boost

        public void BuyBoost(BoostInfo.Type boost, string NameOfWindow)
        {
            string saveLogName;
            int countBuy;
            string countKey;
            Dictionary<string, string> list;
            FlurryInformer.Parameter[] parameters;

            saveLogName = boost.ToString();
            // Each boost type keeps its own purchase count under "<type>num". The count is
            // incremented before logging, so the first purchase reports 1.
            countKey = saveLogName + "num";
            countBuy = PlayerPrefs.GetInt(countKey, 0);
            countBuy += 1;
            PlayerPrefs.SetInt(countKey, countBuy);

            parameters = new FlurryInformer.Parameter[]
            {
                FlurryInformer.Parameter.Level,
                FlurryInformer.Parameter.Soft_Currency,
                FlurryInformer.Parameter.Hard_Currency
            };
            list = _flurryInformer.getDictionaryParametersAndValues(parameters);
            list.Add(FlurryInformer.Parameter.Screen_Reference.ToString(), NameOfWindow);
            list.Add(FlurryInformer.Parameter.Bought.ToString(), countBuy.ToString());

            // The enum name is appended without a separator after "buy_boost".
            FlurryWrapper.LogEventWithParametrs("buy_boost" + saveLogName, list);
        }

        //Buy energy

        public void BuyEnergy()
        {
            FlurryInformer.Parameter[] parameters;
            Dictionary<string, string> list;

            parameters = new FlurryInformer.Parameter[]
            {
                FlurryInformer.Parameter.Progress_Level,
                FlurryInformer.Parameter.Soft_Currency,
                FlurryInformer.Parameter.Hard_Currency,
                FlurryInformer.Parameter.Time,
                FlurryInformer.Parameter.Refill
            };
            // Refill is reported as 5 minus the current energy, computed by FlurryInformer.
            list = _flurryInformer.getDictionaryParametersAndValues(parameters);
            FlurryWrapper.LogEventWithParametrs("buy_energy", list);
        }

        //TapJoy point claimed

        public void TatJoy(int points)
        {
            FlurryInformer.Parameter[] parameters;
            Dictionary<string, string> list;

            parameters = new FlurryInformer.Parameter[]
            {
                FlurryInformer.Parameter.Progress_Level,
                FlurryInformer.Parameter.Hard_Currency,
                FlurryInformer.Parameter.Energy,
                FlurryInformer.Parameter.Time
            };
            list = _flurryInformer.getDictionaryParametersAndValues(parameters);
            // The points passed in are logged under Jewels_Given.
            list.Add(FlurryInformer.Parameter.Jewels_Given.ToString(), points.ToString());

            FlurryWrapper.LogEventWithParametrs("tapjoy_clamed", list);
        }

        //Buy more bubbles

        public void BuyMoreBubble()
        {
            FlurryInformer.Parameter[] parameters;
            Dictionary<string, string> list;

            parameters = new FlurryInformer.Parameter[]{
                FlurryInformer.Parameter.Level,
                FlurryInformer.Parameter.Bubbles_Left,
                FlurryInformer.Parameter.Time_Spent,
                FlurryInformer.Parameter.Pop_Bubbles_Left
            };
            // Bubbles_Left, Time_Spent and Pop_Bubbles_Left have getters only in the in-level
            // informer, so outside a game scene they come back empty.
            list = _flurryInformer.getDictionaryParametersAndValues(parameters);

            FlurryWrapper.LogEventWithParametrs("buy_more_bbls", list);
        }

        public void ConnectFB()
        {
            FlurryInformer.Parameter[] parameters;
            Dictionary<string, string> list;

            parameters = new FlurryInformer.Parameter[]
            {
                FlurryInformer.Parameter.Progress_Level,
                FlurryInformer.Parameter.Soft_Currency,
                FlurryInformer.Parameter.Hard_Currency,
                FlurryInformer.Parameter.Energy,
                FlurryInformer.Parameter.Time
            };

            list = _flurryInformer.getDictionaryParametersAndValues(parameters);
            FlurryWrapper.LogEventWithParametrs("action_connect_FB", list);
        }

        public void GetGoalCompleted(int NumOfLvl)
        {
            int currentLevel;
            string attempts;
            Dictionary<string, string> dictList;
            FlurryInformer.Parameter[] parameters;
            int[] goalsCompleted;
            int lenGoalsComplited;
            int[] newArr;

            // The selected level decides both the event name and the stored goal entry.
            currentLevel = GlobalDataKeeper.runtime.selectedLevel.num;

            parameters = new FlurryInformer.Parameter[]{
                FlurryInformer.Parameter.GoalAttempts,
                FlurryInformer.Parameter.Time_Spent,
                FlurryInformer.Parameter.Soft_Currency,
                FlurryInformer.Parameter.Hard_Currency,
                FlurryInformer.Parameter.Energy,
                FlurryInformer.Parameter.Level
            };
            dictList = _flurryInformer.getDictionaryParametersAndValues(parameters);
            FlurryInformer.Parameter parameter = FlurryInformer.Parameter.GoalAttempts;
            // GoalAttempts is renamed to Attempts, so the event carries the goal attempt count
            // under the generic key.
            attempts = dictList[parameter.ToString()];
            dictList.Remove(parameter.ToString());
            dictList.Add(FlurryInformer.Parameter.Attempts.ToString(), attempts);

            FlurryWrapper.LogEventWithParametrs("goal_completed_" + currentLevel.ToString(), dictList);

            // Appends the level to the stored int array that FlurryInformer reads and then deletes
            // when Goals is reported; e.g. stored [2, 5] with level 8 becomes [2, 5, 8].
            if (PlayerPrefs.HasKey("goalsCompleted"))
            {
                goalsCompleted = PlayerPrefsX.GetIntArray("goalsCompleted");
                lenGoalsComplited = goalsCompleted.Length;
                newArr = new int[lenGoalsComplited + 1];
                for (int i = 0; i < lenGoalsComplited; i++)
                {
                    newArr[i] = goalsCompleted[i];
                }
            }
            else
            {
                lenGoalsComplited = 0;
                newArr = new int[1];
            }
            newArr[lenGoalsComplited] = currentLevel;
            PlayerPrefsX.SetIntArray("goalsCompleted", newArr);
        }

        public void GetChestCompleted()
        {
            int countGoalCompleted;
            string goalName;
            Dictionary<string, string> list;
            FlurryInformer.Parameter[] parameters;

            // A lifetime chest count forms the event name, e.g. the third chest logs
            // "chest_clamed_3".
            countGoalCompleted = PlayerPrefs.GetInt("countCompletedGoals", 0);
            countGoalCompleted += 1;
            PlayerPrefs.SetInt("countCompletedGoals", countGoalCompleted);
            goalName = "chest_clamed_" + countGoalCompleted.ToString();     

            parameters = new FlurryInformer.Parameter[]{
                FlurryInformer.Parameter.Goals,
                FlurryInformer.Parameter.Soft_Currency,
                FlurryInformer.Parameter.Hard_Currency,
                FlurryInformer.Parameter.Energy,
                FlurryInformer.Parameter.Level
            };
            // Reading Goals here also clears the stored completed-goal list.
            list = _flurryInformer.getDictionaryParametersAndValues(parameters);

            FlurryWrapper.LogEventWithParametrs(goalName, list);
        }
    }
}
