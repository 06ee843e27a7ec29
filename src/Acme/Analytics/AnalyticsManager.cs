using System.Collections.Generic;
using StandIns;

namespace Acme.Analytics
{
    /// <summary>
    /// Sends game events to the analytics service.
    /// </summary>
    public class AnalyticsManager
    {
        public void Event(string name, Dictionary<string, object> data = null)
        {
            AnalyticsService.Send(name, data);
        }
    }
}
