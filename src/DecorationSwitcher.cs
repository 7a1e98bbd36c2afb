/*
 * Dresses the six side decorations for a theme picked from the selected level number, using the
 * same two-pack bands as the background. Each sprite name is the theme plus "Mid", "Top" or "Bot"
 * and is resized with MakePixelPerfect. A few position and scale tweaks then follow, depending on
 * theme and level.
 */
using UnityEngine;

public class DecorationSwitcher : MonoBehaviour
{
    public GameObject leftMid;
    public GameObject leftTop;
    public GameObject leftBot;

    public GameObject rightMid;
    public GameObject rightTop;
    public GameObject rightBot;

    void Start()
    {
        int index = GlobalDataKeeper.runtime.selectedLevel.num;

        string type = string.Empty;

        if (index <= OverallConsts.CountLevelsInPack * 2)
        {
            type = "forest";
            // Forest moves both top pieces to x -15, and both take rightTop's y and z.
            Vector3 tmp = rightTop.transform.localPosition;
            rightTop.transform.localPosition = new Vector3(-15, tmp.y, tmp.z);
            leftTop.transform.localPosition = new Vector3(-15, tmp.y, tmp.z);
        }
        else if (index <= OverallConsts.CountLevelsInPack * 4)
        {
            type = "cave";

        }
        else if (index <= OverallConsts.CountLevelsInPack * 6)
        {
            type = "ice";
        }
        else if (index <= OverallConsts.CountLevelsInPack * 8)
        {
            type = "water";
        }
        else if (index <= OverallConsts.CountLevelsInPack * 10)
        {
            type = "mystical";
        }

        // Above the last band, type stays empty, so the names become bare "Mid", "Top" and "Bot".
        leftMid.GetComponent<UISprite>().spriteName = type + "Mid";
        leftMid.GetComponent<UISprite>().MakePixelPerfect();

        leftTop.GetComponent<UISprite>().spriteName = type + "Top";
        leftTop.GetComponent<UISprite>().MakePixelPerfect();
        
        leftBot.GetComponent<UISprite>().spriteName = type + "Bot";
        leftBot.GetComponent<UISprite>().MakePixelPerfect();

        rightMid.GetComponent<UISprite>().spriteName = type + "Mid";
        rightMid.GetComponent<UISprite>().MakePixelPerfect();

        rightTop.GetComponent<UISprite>().spriteName = type + "Top";
        rightTop.GetComponent<UISprite>().MakePixelPerfect();

        rightBot.GetComponent<UISprite>().spriteName = type + "Bot";
        rightBot.GetComponent<UISprite>().MakePixelPerfect();

        // Runs after the forest adjustment, so a forest level above 20 ends with -97 rather than
        // -15 for its top pieces. Here leftTop and leftBot also take the y and z of their right
        // counterparts.
        if (index > 20)
        {
            Vector3 tmp = rightTop.transform.localPosition;
            rightTop.transform.localPosition = new Vector3(-97, tmp.y, tmp.z);
            leftTop.transform.localPosition = new Vector3(-97, tmp.y, tmp.z);

            tmp = rightBot.transform.localPosition;
            rightBot.transform.localPosition = new Vector3(-97, tmp.y, tmp.z);
            leftBot.transform.localPosition = new Vector3(-97, tmp.y, tmp.z);
        }
        
        if(type == "water")
        {
            // Comes after MakePixelPerfect, so for water the pixel-perfect size is shrunk by a
            // factor of 1.3.
            rightBot.transform.localScale /= 1.3f;
            leftBot.transform.localScale /= 1.3f;
        }
    }
}
