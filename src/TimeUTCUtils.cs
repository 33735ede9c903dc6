/*
 * Gives UTC time as Unix seconds by adding Unity's real time since startup to a UTC reading taken
 * once, so device clock changes during play do not move it; month and day derive from that count.
 */
using System;
using UnityEngine;

/// <summary>
/// UTC时间工具，以启动时的UTC秒数加上游戏运行的真实秒数计算
/// </summary>
public class TimeUTCUtils
{
    static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    static readonly long startSeconds = (long)(DateTime.UtcNow - epoch).TotalSeconds;

    /// <summary>
    /// 当前UTC秒数
    /// </summary>
    public static long UniversalTime
    {
        get { return startSeconds + (long)Time.realtimeSinceStartup; }
    }

    static DateTime Now
    {
        get { return epoch.AddSeconds(UniversalTime); }
    }

    public static int MonthOfYear
    {
        get { return Now.Month; }
    }

    public static int DayOfMonth
    {
        get { return Now.Day; }
    }
}
