/*
 * Formats second counts as day, hour, minute and second strings, reads and compares dates, and
 * pauses or resumes the game. Pausing and resuming change Unity's time scale together with the
 * physics step and flags in AppStatic.
 */
using System;
using UnityEngine;


public class TimeUtils
{
    public TimeUtils()
    { }

    public static string GetTimeStrChinese(float s)
    {
        // Splits s into whole units. Any zero unit other than seconds is dropped: 3725 gives
        // 01小时02分05秒, and 3605 gives 01小时05秒.
        int d = (int)(s / (24*3600));
        int h = (int)((s - d * 86400) / 3600);
        int m = (int)((s - d * 86400 - h * 3600) / 60);
        int sec = (int)(s - d * 86400 - h * 3600 - m * 60);
        return (d == 0 ? string.Empty : d.ToString("00") + "天") + (h == 0 ? string.Empty : h.ToString("00") + "小时") + (m == 0 ? string.Empty : m.ToString("00") + "分") + sec.ToString("00") + "秒";
    }

    public static string GetTimeStrExact(float s)
    {
        int d = (int)(s / (24 * 3600));
        int h = (int)((s - d * 86400) / 3600);
        int m = (int)((s - d * 86400 - h * 3600) / 60);
        // Keeps fractional seconds: 65.5 gives 01:05.50.
        float sec = s - d * 86400 - h * 3600 - m * 60;
        return (d == 0 ? string.Empty : d.ToString("00") + ":") + (h == 0 ? string.Empty : h.ToString("00") + ":") + (m == 0 ? string.Empty : m.ToString("00") + ":") + sec.ToString("00.00") + string.Empty;
    }

    public static string GetDateTimeStr()
    {
        DateTime time = DateTime.Now;
        return time.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static DateTime GetDateTime(string str)
    {
        return Convert.ToDateTime(str);
    }

    public static DateTime GetDateTime()
    {
        return DateTime.Now;
    }

    public static TimeSpan GetTimeSub(DateTime t1, DateTime t2)
    {
        TimeSpan ts1 = new TimeSpan(t1.Ticks);
        TimeSpan ts2 = new TimeSpan(t2.Ticks);
        // Duration makes the result the absolute difference, so the argument order does not
        // matter.
        return ts1.Subtract(ts2).Duration();
    }

    static float lastTimeScale = 1;

    public static void PauseGame()
    {
        SetTimeScale(0);
    }

    public static void ResumeGame()
    {
        // The previous scale is 0 after two pauses in a row, and resuming then falls back to 1.
        if (lastTimeScale == 0)
            SetTimeScale(1);
        else
            SetTimeScale(lastTimeScale);
    }

    public static void SetTimeScale(float v)
    {
        // Keeps the previous scale so ResumeGame can return to it.
        lastTimeScale = Time.timeScale;
        AppStatic.bulletTimeScale = v;
        Time.timeScale = v;
        // The physics step scales with time: v = 0.5 gives a 0.01 s fixed step.
        Time.fixedDeltaTime = 0.02f * v;

        if (v == 0)
        {
            AppStatic.isPausedGame = true;
        }
        else
        {
            AppStatic.isPausedGame = false;
        }
    }
}
