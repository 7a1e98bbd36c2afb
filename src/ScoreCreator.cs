/*
 * Spawns floating score labels and adds their points to ScoreController. Simple scores reuse label
 * objects from a ScorePool of 140, which is built along with the singleton. Bonus scores are
 * instantiated fresh from the BonusScore prefab after an optional delay, which runs as a coroutine
 * on the singleton's object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreCreator : MonoBehaviour
{
    private static readonly Vector3 ScoreIndent = new Vector3(0, 0, -10);

    private static ScorePool _scorePool;

    private static ScoreCreator _runtime;

    public void init()
    {}

    public GameObject createSimpleScore(int score, int layer, Transform parent, Vector3 position)
    {
        ScoreController.runtime.addScore(score);

        GameObject go_score = _scorePool.PopScore();

        Vector3 lastScale = go_score.transform.localScale;
        go_score.layer = layer;
        go_score.transform.parent = parent;
        go_score.transform.localPosition = position + ScoreIndent;
        go_score.transform.localScale = lastScale;

        ScorePopupLabel labelScore = go_score.GetComponent<ScorePopupLabel>();
        // The label gets the pool reference, because Push is how label objects return to the free
        // list.
        labelScore.init(score.ToString(), _scorePool);

        return go_score;
    }

    public void createBonusScore(float delay, int score, Transform parent, Vector3 position, string prefix, Color32 color)
    {
        StartCoroutine(createBonusScoreWithDelay(delay, score, parent, position, prefix, color));
    }

    private IEnumerator createBonusScoreWithDelay(float delay, int score, Transform parent, Vector3 position, string prefix, Color32 color)
    {
        // A zero delay skips the wait, so the points and the label arrive in the same frame as the
        // call. Otherwise the score is added only after the wait ends.
        if (delay != 0)
            yield return new WaitForSeconds(delay);

        ScoreController.runtime.addScore(score);

        GameObject go_score = (GameObject)Instantiate(PrefabsStorage.runtime.BonusScore);

        Vector3 lastScale = go_score.transform.localScale;
        go_score.transform.parent = parent;
        go_score.transform.localPosition = position + ScoreIndent;
        go_score.transform.localScale = lastScale;
        // Dividing by the parent's X scale cancels that scale, so a label under the scaled grid
        // keeps its prefab size; for example, a parent scale of 0.5 doubles the local scale.
        go_score.transform.localScale /= parent.localScale.x;

        BonusScoreLabel bonusScore = go_score.GetComponent<BonusScoreLabel>();
        bonusScore.init(prefix, score, color);
        // The label takes its layer from the parent, since no layer is passed in.
        bonusScore.changeLayer(parent.gameObject.layer);
    }

    public static ScoreCreator runtime
    {
        get
        {
            if (_runtime == null)
            {
                GameObject go = new GameObject();
                _runtime = go.AddComponent<ScoreCreator>();
                // The pool sits on the same object and is filled right away, so
                // PrefabsStorage.runtime must already be set when runtime is first read.
                _scorePool = go.AddComponent<ScorePool>();
                _scorePool.init(140);
                go.name = _runtime.GetType().ToString();
            }
            return _runtime;
        }
    }
}
