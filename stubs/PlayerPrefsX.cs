// Stand-in for the PlayerPrefsX helper script (bools and int arrays kept on top of Unity's PlayerPrefs).
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string key, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        return PlayerPrefs.GetInt(key) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    // Kept as one string of comma separated numbers under the same key, so PlayerPrefs.HasKey(key)
    // tells whether an array was stored. A missing key gives an empty array.
    public static int[] GetIntArray(string key)
    {
        string text = PlayerPrefs.GetString(key, string.Empty);
        if (text.Length == 0)
        {
            return new int[0];
        }
        string[] parts = text.Split(',');
        int[] values = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            values[i] = int.Parse(parts[i], System.Globalization.CultureInfo.InvariantCulture);
        }
        return values;
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }
}
