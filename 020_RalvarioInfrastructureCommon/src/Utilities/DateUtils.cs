/*
 * Provides clock access, conversion between time zones using NodaTime, and conversion between
 * DateTime and Unix millisecond timestamps. The timestamp conversions apply the local UTC offset
 * in effect now. NowTime is the clock that the entity stamps read.
 */
using System;
using NodaTime;

namespace Ralvario.Infrastructure.Common.Utilities;

public class DateUtils
{
    public static DateTime NowTime => DateTime.Now;

    public static DateTime ConvertDateTimeToDifferentTimeZone(DateTime srcDateTime, string desZoneId)
    {
        try
        {
            // The input is treated as a wall-clock time in the system's default zone. AtStrictly
            // throws for local times that are skipped or ambiguous at DST changes, and an unknown
            // desZoneId also throws. In either case the catch returns the input unchanged.
            var srcLocalTime = LocalDateTime.FromDateTime(srcDateTime);
            var srcZonedTime = DateTimeZoneProviders.Tzdb.GetSystemDefault().AtStrictly(srcLocalTime);

            var desZone = DateTimeZoneProviders.Tzdb[desZoneId];
            var desZonedTime = srcZonedTime.WithZone(desZone);
            var desLocalTime = desZonedTime.LocalDateTime;
            // The result has DateTimeKind.Unspecified because it is the destination zone's
            // wall-clock time.
            var desDateTime = desLocalTime.ToDateTimeUnspecified();
            return desDateTime;
        }
        catch
        {
            return srcDateTime;
        }
    }

    /// <summary>
    ///     本地时间
    /// </summary>
    public static DateTime LocalTime => DateTime.Now;

    /// <summary>
    ///     世界统一时
    /// </summary>
    public static DateTime UtcTime => DateTime.UtcNow;

    /// <summary>
    ///     long类型转换为DateTime（13位毫秒时间戳）
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static DateTime ConvertLongToDateTime(long d)
    {
        DateTime time = TimeZoneInfo.ConvertTimeFromUtc(new DateTime(1970, 1, 1), TimeZoneInfo.Utc);
        // Appending "0000" multiplies milliseconds by 10,000 to get ticks. For example, 1000 ms
        // becomes 10,000,000 ticks, which is one second.
        long lTime = long.Parse(d + "0000");
        TimeSpan toNow = new TimeSpan(lTime);
        // Adds the offset in effect now, not the offset in effect at the converted instant.
        return time.Add(toNow).Add(TimeZoneInfo.Local.GetUtcOffset(DateTime.Now));
    }

    public static string DateForEn(long date)
    {
        // The "R" format gives RFC 1123 text in UTC, for example "Thu, 01 Jan 1970 00:00:00 GMT"
        // for 0.
        return DateTimeOffset.FromUnixTimeMilliseconds(date).UtcDateTime.ToString("R");
    }

    /// <summary>  
    /// DateTime时间格式转换为Unix时间戳格式（毫秒）  
    /// </summary>  
    /// <param name="dt"> DateTime时间格式</param>  
    /// <returns>Unix时间戳格式</returns>  
    public static long ConvertDateTimeToLong(DateTime dt)
    {
        DateTime time = TimeZoneInfo.ConvertTimeFromUtc(new DateTime(1970, 1, 1), TimeZoneInfo.Utc);
        TimeSpan toNow = dt.Subtract(time).Subtract(TimeZoneInfo.Local.GetUtcOffset(DateTime.Now));
        long lTime = toNow.Ticks;
        // Dropping the last four digits divides the ticks by 10,000 and truncates to milliseconds.
        // For example, 10,000,000 ticks becomes 1000.
        lTime = long.Parse(lTime.ToString().Substring(0, lTime.ToString().Length - 4));
        return lTime;
    }

    public static DateTime ConvertHHmmToDate(string time)
    {
        System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
        // Prefixes today's date, so "08:30" becomes today at 08:30.
        var orgdate = DateTime.Now.ToString("yyyy-MM-dd") + " " + time;
        dtFormat = new System.Globalization.DateTimeFormatInfo();
        dtFormat.ShortDatePattern = "yyyy-MM-dd HH:mm";
        return Convert.ToDateTime(orgdate, dtFormat);
    }
}
