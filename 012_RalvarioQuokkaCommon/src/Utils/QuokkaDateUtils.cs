using System;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Common.Utils;

public class QuokkaDateUtils
{
  /// <summary>
  /// Milliseconds times 10000 gives ticks. The current local UTC offset is added, not the offset in
  /// effect at that instant, so times on the other side of a daylight-saving change are off by the
  /// difference.
  /// </summary>
  public static DateTime GetDateTimeMilliseconds(long timestamp)
  {
    var lTime = timestamp * 10000L;
    var ctStart = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1), TimeZoneInfo.Local);
    var lTimeTicks = ctStart.Ticks + lTime;
    var date = new DateTime(lTimeTicks);
    return date.Add(TimeZoneInfo.Local.GetUtcOffset(DateTime.Now));
  }

  public static DateTime removeMilliseconds(DateTime dt)
  {
    // Drops sub-second ticks, and the result has Kind Unspecified.
    return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour,
      dt.Minute, dt.Second);
  }

  /// <summary>
  /// Get today in merchant time zone
  /// </summary>
  /// <returns></returns>
  public static DateTime GetTodayUTCDate()
  {
    var todayTime = DateUtils.NowTime.Date;
    // The local midnight is converted to UTC, so the result can fall on the previous or next
    // calendar day.
    return todayTime.ToUniversalTime();
  }

  public static DateTime GetNowUTCDate()
  {
    return DateUtils.NowTime.ToUniversalTime();
  }
  
  public static int GetUtcOffsetMinutes(string timeZoneId)
  {
    var tz = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
    var localTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, tz);
    var utcNow = DateTime.UtcNow;
    var offset = localTime - utcNow;
    // The two clock reads differ slightly, so the offset comes out just off the whole minute;
    // rounding to the nearest minute keeps 479.9999 from truncating to 479. An unknown id throws.
    return (int)Math.Round(offset.TotalMinutes);
  }

  public static DateTime TransferUtcTime(string timeZoneId, DateTime utcTime)
  {
    TimeZoneInfo merchantTimeZone = null;
    try
    {
      merchantTimeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
    }
    catch (Exception)
    {
      // An unknown or invalid id silently falls back to the server's zone.
      merchantTimeZone = TimeZoneInfo.Local;
    }

    // The Kind is forced to Utc, so callers may pass Unspecified values.
    DateTime merchantDateTime =
      TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcTime, DateTimeKind.Utc),
        merchantTimeZone); //result time
    return merchantDateTime;
  }

  public static DateTime TransferToUtcTime(string timeZoneId, DateTime time)
  {
    TimeZoneInfo merchantTimeZone = null;
    try
    {
      merchantTimeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
    }
    catch (Exception)
    {
      merchantTimeZone = TimeZoneInfo.Local;
    }

    // ConvertTimeToUtc throws when time has Kind Local and the zone is not the local zone; Utc
    // input is returned unchanged.
    DateTime utc = TimeZoneInfo.ConvertTimeToUtc(time,
											merchantTimeZone); 
    return utc;
  }

  /// <summary>
  /// Check if given date falls within the specified date range.
  /// </summary>
  /// <param name="date">Date to check (typically current system date)</param>
  /// <param name="range">Date range string in format "yyyyMMdd-yyyyMMdd"</param>
  /// <returns>True if date falls within the range (inclusive), false otherwise</returns>
  public static bool IsDateInRange(DateTime date, string range)
  {
    try
    {
      // Splitting on '-' requires exactly two yyyyMMdd parts. Both ends are inclusive, and a start
      // after the end always gives false.
      string[] parts = range.Split('-');
      if (parts.Length != 2)
        return false;

      if (!DateTime.TryParseExact(parts[0], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.DateTimeStyles.None, out DateTime startDate) ||
          !DateTime.TryParseExact(parts[1], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.DateTimeStyles.None, out DateTime endDate))
      {
        return false;
      }

      // Ensure we compare dates only (ignore time component)
      startDate = startDate.Date;
      endDate = endDate.Date;

      return date.Date >= startDate && date.Date <= endDate;
    }
    catch (Exception)
    {
      return false;
    }
  }

  /// <summary>
  /// Gets the day of week number in 1-7 format (1=Monday, 7=Sunday) to match .NET DayOfWeek enum
  /// </summary>
  /// <param name="date">Date to get day of week from</param>
  /// <returns>Day of week number (1-7)</returns>
  public static int GetDayOfWeekNumber(DateTime date)
  {
    int dayOfWeek = (int)date.DayOfWeek;
    // Same mapping as FormatUtils.DayOfWeek1_7: Sunday becomes 7.
    return dayOfWeek == 0 ? 7 : dayOfWeek;
  }

  /// <summary>
  /// Get start and end time from date range string in format "yyyyMMdd-yyyyMMdd"
  /// </summary>
  /// <param name="range">Date range string</param>
  /// <returns>Tuple containing start and end DateTime objects</returns>
  public static Tuple<DateTime, DateTime> getStartAndEndTime(string range, bool isCrossDay)
  {
    try
    {
      // Returns null for malformed input instead of throwing. Both values are midnights. With
      // isCrossDay the end moves to the midnight after the end date, so a range over one date
      // spans 24 hours; without it start and end coincide.
      string[] parts = range.Split('-');
      if (parts.Length != 2)
        return null;

      if (!DateTime.TryParseExact(parts[0], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.DateTimeStyles.None, out DateTime startDate) ||
          !DateTime.TryParseExact(parts[1], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.DateTimeStyles.None, out DateTime endDate))
      {
        return null;
      }

      // Set start time to beginning of day (00:00:00)
      startDate = startDate.Date;

      // Set end time based on IsCrossDay
      if (isCrossDay)
      {
        // If IsCrossDay=1, end time is end date + 1 day at 00:00:00
        endDate = endDate.Date.AddDays(1);
      }
      else
      {
        // If IsCrossDay=0, end time is end date at 00:00:00
        endDate = endDate.Date;
      }

      return Tuple.Create(startDate, endDate);
    }
    catch (Exception)
    {
      return null;
    }
  }
}
