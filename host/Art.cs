using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The art the scenes would hold, as blank placeholders: sound clips of a length, textures of a
/// size, animation clips of a length, and one atlas listing the animation frames' sprite names.
/// </summary>
public static class Art
{
    public static AudioClip Clip(string name, float seconds)
    {
        return new AudioClip(name, seconds);
    }

    public static Texture2D Texture(int width, int height)
    {
        return new Texture2D(width, height);
    }

    /// <summary>An Animation component holding clips of the given names and lengths (the first is
    /// the default clip).</summary>
    public static Animation Animation(GameObject go, params KeyValuePair<string, float>[] clips)
    {
        Animation anim = go.AddComponent<Animation>();
        foreach (KeyValuePair<string, float> c in clips)
        {
            AnimationClip clip = new AnimationClip(c.Key, c.Value);
            anim.AddClip(clip, c.Key);
            if (anim.clip == null)
            {
                anim.clip = clip;
            }
        }
        return anim;
    }

    public static KeyValuePair<string, float> Anim(string name, float seconds)
    {
        return new KeyValuePair<string, float>(name, seconds);
    }

    static UIAtlas _atlas;

    /// <summary>
    /// The atlas of the frame-by-frame animations (UISpriteAnimation plays the sprites whose names
    /// start with its prefix): the lemur's throw (14 frames), win (56), lose eyes and tail, and
    /// the baby's joy and loss.
    /// </summary>
    public static UIAtlas Atlas
    {
        get
        {
            if (_atlas == null)
            {
                GameObject go = Build.Obj("AnimationAtlas", null);
                _atlas = go.AddComponent<UIAtlas>();
                Frames("lemur_throw_body_", 14, 200, 210);
                Frames("lemur_throw_hand_", 14, 80, 80);
                Frames("lemur_win_", 56, 200, 210);
                Frames("lemur_lose_eyes_", 4, 60, 30);
                Frames("lemur_lose_tail_", 4, 120, 60);
                Frames("baby_joy_", 8, 60, 60);
                Frames("baby_loss_", 8, 60, 60);
                Build.Prefab(go);
            }
            return _atlas;
        }
    }

    static void Frames(string prefix, int count, int width, int height)
    {
        for (int i = 0; i < count; i++)
        {
            UIAtlas.Sprite s = new UIAtlas.Sprite();
            s.name = prefix + i.ToString("D2");
            s.width = width;
            s.height = height;
            _atlas.spriteList.Add(s);
        }
    }

    /// <summary>A sprite that plays the frames named prefix.. of the atlas.</summary>
    public static UISpriteAnimation SpriteAnimation(string name, Transform parent, string prefix, int fps, bool loop)
    {
        UISprite sprite = Build.Sprite(name, parent, prefix + "00");
        sprite.atlas = Atlas;
        UISpriteAnimation anim = sprite.gameObject.AddComponent<UISpriteAnimation>();
        anim.namePrefix = prefix;
        anim.framesPerSecond = fps;
        anim.loop = loop;
        return anim;
    }
}
