/*
 * Extension methods that build TimeSpans from second counts and format them as clock or lettered
 * text.
 */
using System;

public static class TimeSpanUtil
{
    public static TimeSpan AsTimeSpanFromSeconds(this int value)
    {
        return TimeSpan.FromSeconds(value);
    }

    public static TimeSpan AsTimeSpanFromSeconds(this float value)
    {
        // Truncates toward zero.
        int intValue = (int)value;
        // For example, 2.9 gives 2 seconds and -2.9 gives -2 seconds.
        return intValue.AsTimeSpanFromSeconds();
    }

    /// <summary>
    /// Returns a timespan formatted as hh:mm:ss
    /// </summary>
    public static string GetFormattedTime(this TimeSpan timespan)
    {
        int hours = timespan.Hours;
        
        if (timespan.Days > 0)
        {
            // Whole days are folded into the hours, so 1 day 2 h 3 m 4 s gives "26:03:04", and the
            // hours part may exceed two digits.
            hours += timespan.Days * 24;
        }

        return String.Format("{0:D2}:{1:D2}:{2:D2}", hours, timespan.Minutes, timespan.Seconds);
    }

    public static string GetLetterFormattedTime(this TimeSpan timespan)
    {
        int hours = timespan.Hours;
        int minutes = timespan.Minutes;

        if (timespan.Days > 0)
        {
            hours += timespan.Days * 24;
        }

        // Three cases: under a minute gives "05s", under an hour gives "03m  04s" with two spaces,
        // and otherwise seconds are dropped, giving "26h 03m".
        if(hours <=0 && minutes <= 0)
        {
            return String.Format("{0:D2}s", timespan.Seconds);
        }
        else if (hours <= 0 && minutes > 0)
        {
            return String.Format("{0:D2}m  {1:D2}s", timespan.Minutes, timespan.Seconds);
        } 
        else
        {
            return String.Format("{0:D2}h {1:D2}m", hours, timespan.Minutes);
        }
    }

    public static string GetHourFormattedTime(this TimeSpan timespan)
    {
        int hours = timespan.Hours;

        if (timespan.Days > 0)
        {
            hours += timespan.Days * 24;
        }

        // Only whole hours with a trailing space, so 90 minutes gives "1h ".
        return String.Format("{0:D1}h ", hours);
    }

    /// <summary>
    /// Returns a timespan formatted as mm:ss
    /// </summary>
    public static string GetMinutesFormattedTime(this TimeSpan timespan)
    {
        // Hours and days are dropped.
        return String.Format("{0}:{1}", timespan.Minutes.ToString().PadLeft(2, '0'), timespan.Seconds.ToString().PadLeft(2, '0'));
    }
}
