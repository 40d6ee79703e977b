// Stands in for the Unbiased Time plug-in: the device clock.
using System;

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();

    /// <summary>Null: the machine's clock. Only a test's own call sets it, as one sets the phone's clock.</summary>
    public static DateTime? deviceTime;

    public DateTime Now()
    {
        return deviceTime ?? DateTime.Now;
    }
}
