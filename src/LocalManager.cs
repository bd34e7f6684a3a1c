/*
 * Stores long-lived settings on the device through PlayerPrefs, wrapped in static properties.
 * Booleans are saved as 1 or 0 under fixed keys. Some keys are suffixed with the user id or the
 * current date so their values are kept apart.
 */
using System;
using UnityEngine;

/// <summary>
/// 本地保存 对于长期不更改数据
/// </summary>
public class LocalManager : Singleton<LocalManager>
{
    public static int accountId
    {
        get
        {
            // An unset key reads as 0.
            return PlayerPrefs.GetInt("AccountId"); 
        }
        set
        {
            PlayerPrefs.SetInt("AccountId", value);
        }
    }
    public static bool isGuideAccessory
    {
        get
        {
            // The getter is true while the stored value is 0, which includes a key that has never
            // been set.
            return PlayerPrefs.GetInt("isGuideAccessory"+ NetProxy.userId) == 0; 
        }
        set
        {
            // The key includes NetProxy.userId, so each user on the device has a separate flag.
            PlayerPrefs.SetInt("isGuideAccessory" + NetProxy.userId, value ? 1 : 0);
        }
    }
    public static bool isSound
    {
        get
        {
            // Unset keys read as 0, so sound, auto magic and auto joystick all start off until
            // saved.
            return PlayerPrefs.GetInt("isSound") == 1; 
        }
        set
        {
            PlayerPrefs.SetInt("isSound", value ? 1 : 0);
        }
    }

    public static bool isAutoMagic
    {
        get
        {
            return PlayerPrefs.GetInt("isAutoMagic") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isAutoMagic", value ? 1 : 0);
        }
    }

    public static bool isAutoJoystic
    {
        get
        {
            return PlayerPrefs.GetInt("isAutoJoystic") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isAutoJoystic", value ? 1 : 0);
        }
    }

    public static int Newspaper
    {
        get
        {
            // Keyed by the full date, so each day starts with a fresh value.
            return PlayerPrefs.GetInt("Newspaper" + DateTime.Now.ToString("yyyyMMdd"));
        }
        set
        {
            // Writes under today's date, so a value saved on one day is not read back on the next.
            PlayerPrefs.SetInt("Newspaper" + DateTime.Now.ToString("yyyyMMdd"), value);
        }
    }

    public static int GameTip
    {
        get
        {
            // Reads 0 until a value has been saved.
            return PlayerPrefs.GetInt("GameTip");
        }
        set
        {
            PlayerPrefs.SetInt("GameTip", value); 
        }
    }
}
