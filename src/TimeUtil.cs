using System;

public class TimeUtil
{
    /// <summary>
    /// Unix time in whole seconds, the unit of the server's time and of the create_at columns.
    /// </summary>
    public static long GetCurTimestamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
