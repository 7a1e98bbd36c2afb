/*
 * Fills a progress sprite in three equal thirds, one for each star threshold of the selected
 * level. The fill is recomputed each time ScoreController raises refreshScore.
 */
using UnityEngine;

public class ScoreBar : MonoBehaviour
{
    public UISprite score_progress;

    private float _star1Score;
    private float _star2Score;
    private float _star3Score;

    void Awake()
    {
        score_progress.fillAmount = 0f;

        // OnDestroy removes this handler from the shared controller.
        ScoreController.runtime.refreshScore += updateBar;

        _star1Score = GlobalDataKeeper.runtime.selectedLevel.staticInfo.stars[0].nedeedPoints;
        _star2Score = GlobalDataKeeper.runtime.selectedLevel.staticInfo.stars[1].nedeedPoints;
        _star3Score = GlobalDataKeeper.runtime.selectedLevel.staticInfo.stars[2].nedeedPoints;
    }

    private void updateBar()
    {
        int score = ScoreController.runtime.getScore();

        // Each term fills one third between two thresholds. Example: with thresholds 1000, 2000
        // and 4000 and a score of 3000, the fill is 0.33 + 0.33 + 0.5 × 0.33 = 0.825.
        score_progress.fillAmount =
            Mathf.Clamp01(score / _star1Score) * 0.33f + Mathf.Clamp01((score - _star1Score) / (_star2Score - _star1Score)) * 0.33f +
            Mathf.Clamp01((score - _star2Score) / (_star3Score - _star2Score)) * 0.33f;
    }

    void OnDestroy()
    {
        ScoreController.runtime.refreshScore -= updateBar;
    }
}
