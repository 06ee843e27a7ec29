using System;

namespace Acme.Utils
{
    public static class TimeUtil
    {
        /// <summary>
        /// "HH:MM:SS" of a time span in seconds; hours are not wrapped at a day.
        /// </summary>
        public static string GetHMSFromSeconds(long time)
        {
            var span = TimeSpan.FromSeconds(time);
            return $"{(int) span.TotalHours:00}:{span.Minutes:00}:{span.Seconds:00}";
        }
    }
}
