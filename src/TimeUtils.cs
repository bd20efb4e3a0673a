using System;

public class TimeUtils
{
    /// <summary>
    /// A day as one int, e.g. 20261214.
    /// </summary>
    public static int DateToInt(DateTime date)
    {
        return date.Year * 10000 + date.Month * 100 + date.Day;
    }

    /// <summary>
    /// Seconds since the Unix epoch; an unspecified time is taken as local.
    /// </summary>
    public static long ConvertDateTimeToLong(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Calendar days from last's local date to cur's, whatever the hours: 1 is yesterday to today.
    /// </summary>
    public static int DayGapBySeconds(long cur, long last)
    {
        DateTime curDate = DateTimeOffset.FromUnixTimeSeconds(cur).LocalDateTime.Date;
        DateTime lastDate = DateTimeOffset.FromUnixTimeSeconds(last).LocalDateTime.Date;
        return (int)(curDate - lastDate).TotalDays;
    }
}
