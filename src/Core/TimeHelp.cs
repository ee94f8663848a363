using System;

public static class TimeHelp
{
    /// <summary>
    /// Now, in Unix seconds.
    /// </summary>
    public static int NowTimeStampTicks => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    public static DateTime NowDateTime => DateTime.Now;

    /// <summary>
    /// The local calendar day of a stamp, counted from 1970-01-01.
    /// </summary>
    public static int GetStampDay(int stamp)
    {
        var local = DateTimeOffset.FromUnixTimeSeconds(stamp).ToLocalTime().DateTime;
        return (int)(local.Date - new DateTime(1970, 1, 1)).TotalDays;
    }
}
