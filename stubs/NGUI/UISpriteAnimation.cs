// Stand-in for NGUI's UISpriteAnimation: shows, one after another over game time, the sprites of
// the atlas whose names start with namePrefix (in name order) on the UISprite of its object.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public delegate void OnFinished(UISpriteAnimation anim);

    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    public OnFinished onFinished;

    UISprite mSprite;
    List<string> mFrames = new List<string>();
    int mIndex;
    float mTime;
    bool mPlaying;

    void Start()
    {
        Reset();
    }

    /// <summary>Plays again from the first frame.</summary>
    public void Reset()
    {
        RebuildFrames();
        mIndex = 0;
        mTime = 0f;
        mPlaying = true;
        mSprite.spriteName = mFrames[0];
    }

    void RebuildFrames()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mFrames.Clear();
        foreach (UIAtlas.Sprite s in mSprite.atlas.spriteList)
            if (s.name.StartsWith(namePrefix, System.StringComparison.Ordinal))
                mFrames.Add(s.name);
        mFrames.Sort(string.CompareOrdinal);
    }

    /// <summary>
    /// Each frame shows for 1/framesPerSecond s. Without loop, the animation stops on its last
    /// frame once that frame's time is over, and then calls onFinished.
    /// </summary>
    void Update()
    {
        if (!mPlaying) return;
        float frameTime = 1f / framesPerSecond;
        mTime += Time.deltaTime;
        while (mPlaying && mTime >= frameTime)
        {
            mTime -= frameTime;
            if (++mIndex >= mFrames.Count)
            {
                if (loop)
                {
                    mIndex = 0;
                }
                else
                {
                    mIndex = mFrames.Count - 1;
                    mPlaying = false;
                }
            }
            mSprite.spriteName = mFrames[mIndex];
        }
        if (!mPlaying && onFinished != null) onFinished(this);
    }
}
