/*
 * Static pass-throughs to PlayerPrefs integers; a missing key reads 0.
 */
using UnityEngine;

public class GamePrefs
{
    public static void setInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int getInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
}
