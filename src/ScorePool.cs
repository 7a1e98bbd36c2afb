/*
 * Recycles score label objects. init fills a free list with inactive copies of the SimpleScore
 * prefab, parented to the pool. PopScore hands out the last free one, or makes a new one when the
 * list is empty. Push deactivates a label and returns it to the list under the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScorePool : MonoBehaviour
{
    private List<GameObject> freeScores = new List<GameObject>();

    public void init(int count)
    {
        for (int i = 0; i < count; i++)
        {
            freeScores.Add(createScore());
        }
    }

    public GameObject PopScore()
    {
        // Taking from the end means RemoveAt shifts no other items. A popped object is still
        // inactive, so the caller must activate it.
        if (freeScores.Count > 0)
        {
            int index = freeScores.Count - 1;
            GameObject scoreLabel = freeScores[index];
            freeScores.RemoveAt(index);
            return scoreLabel;
        }
        else
        {
            return createScore();
        }
    }

    public void Push(GameObject go_score)
    {
        // This reset matches createScore, so reused and new labels start in the same state.
        go_score.SetActive(false);

        Vector3 lastScale = go_score.transform.localScale;
        go_score.transform.parent = this.transform;
        go_score.transform.localPosition = Vector3.zero;
        go_score.transform.localScale = lastScale;

        freeScores.Add(go_score);
    }

    private GameObject createScore()
    {
        GameObject go_score = (GameObject)Instantiate(PrefabsStorage.runtime.SimpleScore);
        go_score.SetActive(false);

        Vector3 lastScale = go_score.transform.localScale;
        go_score.transform.parent = this.transform;
        go_score.transform.localPosition = Vector3.zero;
        go_score.transform.localScale = lastScale;

        return go_score;
    }
}
