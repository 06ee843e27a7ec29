using System;

namespace Survival.Controllers
{
    /// <summary>
    /// The raft's trip to an island and when it arrives.
    /// </summary>
    public class JourneyManager
    {
        private long _arrivalTicks;

        public void StartTrip(int seconds)
        {
            _arrivalTicks = DateTime.Now.Ticks + seconds * TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Seconds until arrival; zero when no trip is underway.
        /// </summary>
        public int GetTripRemainingTime()
        {
            return (int) Math.Max(0, (_arrivalTicks - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond);
        }
    }
}
