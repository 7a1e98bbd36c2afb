// Stand-in for NGUI's UISprite: keeps the sprite name, atlas and fill amount; draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";

    float mFillAmount = 1f;

    /// <summary>Filled part of the sprite, 0..1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>Scales the sprite to the size its atlas gives for the current sprite name.</summary>
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sp = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sp != null && sp.width > 0 && sp.height > 0)
            transform.localScale = new Vector3(sp.width, sp.height, 1f);
    }
}
