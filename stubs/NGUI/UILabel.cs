// Stand-in for NGUI's UILabel: keeps the text and colour; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
    // Width of one character in font-size units: a plain estimate, as there is no font.
    const float CharWidth = 0.5f;

    public string text = "";

    /// <summary>
    /// Size of the printed text in units of the font size (the label's scale): the longest line's
    /// width by the number of lines.
    /// </summary>
    public Vector2 relativeSize
    {
        get
        {
            if (string.IsNullOrEmpty(text)) return Vector2.zero;
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
                if (line.Length > longest) longest = line.Length;
            return new Vector2(longest * CharWidth, lines.Length);
        }
    }
}
