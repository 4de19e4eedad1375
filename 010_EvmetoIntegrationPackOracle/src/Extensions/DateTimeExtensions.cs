/*
 * Rounds a DateTime to a whole minute by first dropping its sub-second ticks, then either moving
 * down to the start of the minute or up to the next one.
 */
using System;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{
    /// <summary>
    /// Defines methods to extend <see cref="DateTime"/> behaviour.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Rounds the actual value to nearest minute
        /// </summary>
        public static DateTime RoundToNearestMinute(this DateTime value)
        {
            if (value.Second < 29)
            {
                return value.Subtract(TimeSpan.FromTicks(value.Ticks % TimeSpan.TicksPerSecond))
                              .Subtract(TimeSpan.FromSeconds(value.Second));
            }

            // At 29 seconds the millisecond decides: 10:15:29.500 drops to 10:15:00, while
            // 10:15:29.999 falls through and becomes 10:16:00 (29 seconds plus 31 added).
            if ((value.Second == 29) && (value.Millisecond <= 998))
            {
                return value.Subtract(TimeSpan.FromTicks(value.Ticks % TimeSpan.TicksPerSecond))
                              .Subtract(TimeSpan.FromSeconds(value.Second));
            }

            return value.Subtract(TimeSpan.FromTicks(value.Ticks % TimeSpan.TicksPerSecond))
                          .AddSeconds(60 - (double)value.Second);
        }
    }
}
