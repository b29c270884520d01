/*
 * Date helpers: a Unix time in milliseconds to a local date, and a date cut to its day.
 */
using System;

public static class TimeExtension
{
    public static DateTime ConvertIntDateTime_millisecond(double milliseconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(milliseconds).ToLocalTime();
    }

    /// <summary>
    /// The same day at 00:00, so two times of one day compare equal.
    /// </summary>
    public static DateTime GetTimeSpan_day(this DateTime time)
    {
        return time.Date;
    }
}
