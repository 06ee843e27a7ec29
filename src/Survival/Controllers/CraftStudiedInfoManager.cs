using System;

namespace Survival.Controllers
{
    /// <summary>
    /// The recipe being studied and when the study ends.
    /// </summary>
    public class CraftStudiedInfoManager
    {
        public class StudyTimer
        {
            public string Receipt;

            /// <summary>
            /// Seconds left.
            /// </summary>
            public long Time;
        }

        private string _receipt;
        private long _endTicks;

        public void Study(string receipt, long seconds)
        {
            _receipt = receipt;
            _endTicks = DateTime.Now.Ticks + seconds * TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Null when nothing is being studied or the study is over.
        /// </summary>
        public StudyTimer GetStudyTimer()
        {
            if (string.IsNullOrEmpty(_receipt)) return null;
            var left = (_endTicks - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
            if (left <= 0) return null;
            return new StudyTimer {Receipt = _receipt, Time = left};
        }
    }
}
