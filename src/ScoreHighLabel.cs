/*
 * Shows the selected level's player high score in a UILabel found on this object or its children,
 * and logs an error if there is none.
 */
using UnityEngine;

public class ScoreHighLabel : MonoBehaviour
{
    private UILabel _label;

    void Awake()
    {
        _label = GetComponent<UILabel>();

        if (_label == null)
            _label = GetComponentInChildren<UILabel>();

        if (_label == null)
        {
            Debug.LogError("UILabel for score not founded");
            return;
        }

        _label.text = GlobalDataKeeper.runtime.selectedLevel.playerHighScore.ToString();
    }
}
