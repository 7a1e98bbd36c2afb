// Stand-in for NGUI's UITexture: a widget showing one texture; keeps it, draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;

    /// <summary>Scales the widget to the texture's size in pixels.</summary>
    public override void MakePixelPerfect()
    {
        if (mainTexture != null && mainTexture.width > 0 && mainTexture.height > 0)
            transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
    }
}
