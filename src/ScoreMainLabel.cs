/*
 * Shows the current score and shows the multiplier label only while the double-score boost is
 * bought. Both update through ScoreController.refreshScore and BoostController.boostsRefreshed.
 */
using UnityEngine;

public class ScoreMainLabel : MonoBehaviour
{
    public UILabel _labelScore;
    public UILabel _labelScoreMultiplier;

    void Awake()
    {
        // An early return also skips subscribing; OnDestroy still unsubscribes, and removing a
        // handler that was never added does nothing.
        if (_labelScore == null || _labelScoreMultiplier == null)
        {
            Debug.LogError("UILabel for score or scoreMultiplier not founded");
            return;
        }

        // The text starts at "0" instead of reading the score; the first refreshScore replaces it.
        _labelScore.text = "0";
        _labelScoreMultiplier.enabled = BoostController.boostIsBought(BoostInfo.Type.B_DOUBLE_SCORE);

        ScoreController.runtime.refreshScore += refreshLabel;
        BoostController.boostsRefreshed += refreshMultiplierLabel;
    }

    private void refreshLabel()
    {
        _labelScore.text = ScoreController.runtime.getScore().ToString();
    }

    void OnDestroy()
    {
        ScoreController.runtime.refreshScore -= refreshLabel;
        BoostController.boostsRefreshed -= refreshMultiplierLabel;
    }

    private void refreshMultiplierLabel()
    {
        _labelScoreMultiplier.enabled = BoostController.boostIsBought(BoostInfo.Type.B_DOUBLE_SCORE);
    }
}
