// Replacement for the PlayerPrefsX script (arrays in PlayerPrefs): an int array is kept in one
// string, its numbers separated by commas ("1,0,0,0,1").
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }

    /// <summary>The saved array; an empty one when nothing is saved under the key.</summary>
    public static int[] GetIntArray(string key)
    {
        string s = PlayerPrefs.GetString(key, "");
        if (s.Length == 0)
        {
            return new int[0];
        }
        return Array.ConvertAll(s.Split(','), int.Parse);
    }
}
