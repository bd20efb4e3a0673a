using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved values, kept in PlayerPrefs and saved after every set. Bools are stored as 0/1, longs as
/// strings and lists as one string of items joined by LIST_SEPARATOR.
/// </summary>
public class GameData
{
    private const char LIST_SEPARATOR = '|';

    private static GameData instance = new GameData();

    public static GameData GetInstance()
    {
        return instance;
    }

    public int GetInt(string key, int def = 0)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public float GetFloat(string key, float def)
    {
        return PlayerPrefs.GetFloat(key, def);
    }

    public bool GetBool(string key, bool def = false)
    {
        return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
    }

    public void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public string GetString(string key, string def = "")
    {
        return PlayerPrefs.GetString(key, def);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public long GetLong(string key)
    {
        return long.Parse(GetString(key, "0"));
    }

    public void SetLong(string key, long value)
    {
        SetString(key, value.ToString());
    }

    /// <summary>
    /// Empty when nothing is saved.
    /// </summary>
    public List<string> GetList(string key)
    {
        return new List<string>(GetString(key).Split(LIST_SEPARATOR, StringSplitOptions.RemoveEmptyEntries));
    }

    public void AddListItem(string key, string item)
    {
        string saved = GetString(key);
        SetString(key, saved == "" ? item : saved + LIST_SEPARATOR + item);
    }
}
