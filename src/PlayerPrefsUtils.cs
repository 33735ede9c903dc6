/*
 * Wraps DataSerializeMgr for typed key-value storage, storing long values as decimal text because
 * only int, string and bool are used underneath; deleting keys goes straight to Unity's
 * PlayerPrefs, and two helpers make random default names and device tokens.
 */
using System;
using UnityEngine;

/// <summary>
/// 本地存储工具，基于DataSerializeMgr
/// </summary>
public class PlayerPrefsUtils
{
    public static void Save(string key, int value)
    {
        DataSerializeMgr.SetInt(key, value);
    }

    /// <summary>
    /// Written as text, so it must be read back with GetLong.
    /// </summary>
    public static void Save(string key, long value)
    {
        DataSerializeMgr.SetString(key, value.ToString());
    }

    public static void Save(string key, string value)
    {
        DataSerializeMgr.SetString(key, value);
    }

    public static void Save(string key, bool value)
    {
        DataSerializeMgr.SetBool(key, value);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return DataSerializeMgr.GetInt(key, defaultValue);
    }

    public static long GetLong(string key, long defaultValue = 0)
    {
        long value;
        // A missing key gives string.Empty, which fails TryParse, as does text that is not a whole
        // number or lies outside long range; all of these give defaultValue, while "123" gives
        // 123.
        if (long.TryParse(DataSerializeMgr.GetString(key, string.Empty), out value))
            return value;
        return defaultValue;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return DataSerializeMgr.GetString(key, defaultValue);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return DataSerializeMgr.GetBool(key, defaultValue);
    }

    public static void Del(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// 随机玩家名字
    /// </summary>
    public static string getRandomUserName()
    {
        // The int overload of Range excludes its upper bound, so the suffix is a five-digit number
        // from 10000 to 99999.
        return "玩家" + UnityEngine.Random.Range(10000, 100000);
    }

    /// <summary>
    /// 随机设备号
    /// </summary>
    public static string getRandomToken()
    {
        // Format "N" gives 32 hex digits without hyphens, of which the first 12 are kept.
        return Guid.NewGuid().ToString("N").Substring(0, 12);
    }
}
