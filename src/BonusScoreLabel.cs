/*
 * Shows a bonus score as a header and a number tinted with one color, and can move itself and both
 * labels to another layer.
 */
using UnityEngine;

public class BonusScoreLabel :MonoBehaviour
{
    public UILabel headerLabel;
    public UILabel scoreLabel;

    public void init(string prefix,int score, Color32 color)
    {
        headerLabel.text = prefix;
        scoreLabel.text = score.ToString();
        headerLabel.color = color;
        scoreLabel.color = color;
    }

    /// <summary>
    /// Each label's object is set separately, since setting a GameObject's layer does not change
    /// its children.
    /// </summary>
    public void changeLayer(int layer)
    {
        gameObject.layer = layer;
        headerLabel.gameObject.layer = layer;
        scoreLabel.gameObject.layer = layer;
    }
}
