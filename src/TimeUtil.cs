using System;

/// <summary>
/// Clock and duration texts.
/// </summary>
public static class TimeUtil
{
    /// <summary>
    /// Now, in whole seconds since 1970 (UTC), the unit of UnlockItem.StartTime.
    /// </summary>
    public static long GetTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Seconds as minutes and seconds: 309 gives "05:09".
    /// </summary>
    public static string GetTime(uint seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// Seconds as hours, minutes and seconds: 3909 gives "01:05:09".
    /// </summary>
    public static string GetDate(uint seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }
}
