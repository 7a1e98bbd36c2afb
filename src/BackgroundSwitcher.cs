/*
 * Sets this object's UITexture to a themed background chosen from the selected level number, in
 * bands two packs wide: forest, cave, ice, water, then mystical.
 */
using UnityEngine;

public class BackgroundSwitcher : MonoBehaviour
{
    public Texture2D cave;
    public Texture2D forest;
    public Texture2D ice;
    public Texture2D mystical;
    public Texture2D water;
    private UITexture texture;
    void Awake()
    {
        int index = GlobalDataKeeper.runtime.selectedLevel.num;
        texture = GetComponent<UITexture>();
        if (texture == null)
        {
            Debug.LogError("Not found Texture for Background");
        }
        // With N = CountLevelsInPack, levels 1 to 2N get forest, 2N+1 to 4N get cave, and so on; a
        // level above 10N keeps its current texture.
        if (index <= OverallConsts.CountLevelsInPack * 2)
        {
            texture.mainTexture = forest;
        }
        else if (index <= OverallConsts.CountLevelsInPack * 4)
        {
            texture.mainTexture = cave;

        }
        else if (index <= OverallConsts.CountLevelsInPack * 6)
        {
            texture.mainTexture = ice;
        }
        else if (index <= OverallConsts.CountLevelsInPack * 8)
        {
            texture.mainTexture = water;
        }
        else if (index <= OverallConsts.CountLevelsInPack * 10)
        {
            texture.mainTexture = mystical;
        }
    }
}
