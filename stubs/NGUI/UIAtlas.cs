// Stand-in for NGUI's UIAtlas: the list of sprite names (and their pixel sizes) an atlas holds.
// No texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name = "";
        public int width;
        public int height;
    }

    public List<Sprite> spriteList = new List<Sprite>();

    public Sprite GetSprite(string name)
    {
        foreach (Sprite s in spriteList)
            if (s.name == name) return s;
        return null;
    }
}
