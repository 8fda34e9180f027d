/*
 * Builds date points and ranges for the Date data type, including points at one-second precision
 * from fractional astronomical years. The range helpers convert both ends to points and let the
 * start's data type decide whether a range can be formed, returning null when it cannot. Null
 * points throw.
 */
using System;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
  [ObjectiveCVisible]
  public static class DateReferenceUtility
  {
    public static DateReferenceRange TryCreateDateReferenceRange(DateReferencePoint startDate, DateReferencePoint endDate)
    {
      if (startDate == null)
        throw new ArgumentNullException("startDate");

      if (endDate == null)
        throw new ArgumentNullException("endDate");

      DateReferenceRange range;
      if (startDate.DataType.TryCreateReferenceRange(startDate, endDate, out range))
      {
        return range;
      }

      return null;
    }

    /// <summary>
    /// Creates a DateReferenceRange, and clamps out of bounds when inputs are out of bounds
    /// </summary>
    public static DateReferenceRange TryCreateClampedDateReferenceRange(double startAstronomicalYear, double endAstronomicalYear)
    {
      DateReferencePoint start = FromClampedAstronomicalYear(startAstronomicalYear);
      DateReferencePoint end = FromClampedAstronomicalYear(endAstronomicalYear);

      return TryCreateDateReferenceRange(start, end);
    }

    public static DateReferenceRange TryCreateDateReferenceRange(double startAstronomicalYear, double endAstronomicalYear)
    {
      DateReferencePoint start = FromAstronomicalYear(startAstronomicalYear);
      DateReferencePoint end = FromAstronomicalYear(endAstronomicalYear);

      return TryCreateDateReferenceRange(start, end);
    }

    public static DateReferencePoint CreateDateReferencePoint(long year)
    {
      return new DateReferencePoint(CommonDataTypes.Date, new DateReferencePointData { Year = year });
    }

    public static DateReferencePoint CreateDateReferencePoint(long year, int month, int day)
    {
      return new DateReferencePoint(
        CommonDataTypes.Date, 
        new DateReferencePointData { PrecisionUnit = DateReferencePrecisionUnit.Day, Year = year, Month = month, Day = day });
    }

    /// <summary>
    /// Create a date reference point from an astronomical year, clamped to the supported range
    /// </summary>
    public static DateReferencePoint FromClampedAstronomicalYear(double value)
    {
      // Input outside the two bounds is pinned to the nearer bound before conversion.
      return FromAstronomicalYear(MathUtility.Clamp(value, -999999999999999.0, 2147481001.0));
    }

    public static DateReferencePoint FromAstronomicalYear(double value)
    {
      // The cast truncates toward zero, and Abs makes the fraction count forward from the start of
      // that year for either sign. For example, 2000.5 is half of a leap year, 15,811,200 seconds,
      // which becomes 183 whole days, month 7, day 2, at 00:00:00.
      long year = (long)value;
      // The leap rule applies only to years after 1582; earlier years always count 365 days.
      bool isLeapYear = (year > 1582 && ((year % 4 == 0 && year % 100 != 0) || year % 400 == 0));
      int totalSeconds = (isLeapYear ? 366 : 365) * 24 * 60 * 60;
      int remainingSeconds = (int)Math.Round(Math.Abs(value - year) * totalSeconds);

      // Rounding can reach a full year's seconds, which rolls over to the next year. This also
      // keeps totalDays below the table's last entry.
      if (remainingSeconds >= totalSeconds)
      {
        year++;
        remainingSeconds -= totalSeconds;
      }

      int[] monthData = isLeapYear ?
        new int[13] { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 } :
        new int[13] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };

      // calc month and day
      int totalDays = remainingSeconds / 86400;
      remainingSeconds %= 86400;
      // The first cumulative day count above totalDays marks the month. Because entry 0 is zero,
      // the result is at least 1, and monthData[month - 1] is that month's first-day offset.
      int month = monthData.FindIndex(x => x > totalDays);
      int dayOfMonth = totalDays - monthData[month - 1] + 1;

      // calc time
      int hour = remainingSeconds / 3600;
      remainingSeconds %= 3600;
      int minute = remainingSeconds / 60;
      remainingSeconds %= 60;

      // handle negative year
      if (year <= 0)
        year--;

      DateReferencePointData data = new DateReferencePointData
      {
        PrecisionUnit = DateReferencePrecisionUnit.Second, 
        Year = year,
        Month = month,
        Day = dayOfMonth,
        Hour = hour,
        Minute = minute,
        Second = remainingSeconds
      };

      return new DateReferencePoint(CommonDataTypes.Date, data);
    }
  }
}
