/*
 * Flags and numbers kept in PlayerPrefs, a flag as the int 1 or 0. GetBool gives the default for a
 * missing key and stores it unless told not to (as StoredInformationTyped.getData). GetInt throws
 * for a missing key, so a caller can fall back to its own value.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoredInformation
{
    public static bool GetBool(string key, bool defaultValue = false, bool setValueIfNull = true)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key) != 0;
        }
        if (setValueIfNull)
        {
            SetBool(key, defaultValue);
        }
        return defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            throw new KeyNotFoundException(key);
        }
        return PlayerPrefs.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public bool getBool(string key, bool defaultValue, bool setValueIfNull)
    {
        return GetBool(key, defaultValue, setValueIfNull);
    }

    public void setBool(string key, bool value)
    {
        SetBool(key, value);
    }
}
