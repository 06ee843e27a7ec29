using System;

namespace Survival.Models
{
    /// <summary>
    /// Named long value (a level, a counter, a tick stamp).
    /// </summary>
    [Serializable]
    public class LongEntry
    {
        public string Key;
        public long Value;
    }
}
