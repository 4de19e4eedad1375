/*
 * Holds constants for converting a fractional-second unit to milliseconds and to ticks.
 */
namespace Oracle.ManagedDataAccess.Types
{
  internal static class TimeStampConv
  {
    /// <summary>
    /// Dividing FSecondsPerMilliSecond by FSecondsPerTick gives 1,000,000 / 100 = 10,000 ticks per
    /// millisecond, which matches the .NET 100-nanosecond tick.
    /// </summary>
    internal const int FSecondsPerMilliSecond = 1000000;
    internal const int FSecondsPerTick = 100;
                    }
}
