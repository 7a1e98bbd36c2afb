/*
 * Sets this object's UILabel at start to "Level " followed by the selected level number.
 */
using UnityEngine;

public class levelLabel : MonoBehaviour
{
    private UILabel _label;

    protected void Start()
    {
        _label = GetComponent<UILabel>();
        _label.text = "Level " + GlobalDataKeeper.runtime.selectedLevel.num;
    }
}
