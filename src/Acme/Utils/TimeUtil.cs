using System;

namespace Acme.Utils
{
    public static class TimeUtil
    {
        /// <summary>
        /// "HH:MM:SS" of a time span. Both callers pass a span of DateTime ticks (end time minus
        /// now), so the span is read in ticks; hours are not wrapped at a day.
        /// </summary>
        public static string GetHMSFromSecons(long time)
        {
            var span = TimeSpan.FromTicks(time);
            return $"{(int) span.TotalHours:00}:{span.Minutes:00}:{span.Seconds:00}";
        }
    }
}
