// Stand-in for the analytics SDK: each event is written to the log and its name kept.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIns
{
    public static class AnalyticsService
    {
        /// <summary>Names of the events sent, in order (tests read it).</summary>
        public static readonly List<string> Sent = new List<string>();

        public static void Send(string eventName, IDictionary<string, object> data = null)
        {
            Sent.Add(eventName);
            string fields = data == null ? "" : string.Join(",", data.Select(kv => $"{kv.Key}={kv.Value}"));
            Debug.Log($"[analytics] {eventName} {{{fields}}}");
        }
    }
}
