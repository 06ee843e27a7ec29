using Zenject;

namespace Statistics.Signals
{
    /// <summary>
    /// Adds an amount to the statistics entry.
    /// </summary>
    public class StatisticsAdd : Signal<string, int, StatisticsAdd> { }
}
