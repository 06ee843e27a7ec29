using Zenject;

namespace Statistics.Signals
{
    /// <summary>
    /// Adds one to the statistics entry.
    /// </summary>
    public class StatisticsInc : Signal<string, StatisticsInc> { }
}
