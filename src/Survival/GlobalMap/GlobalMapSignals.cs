namespace Survival.GlobalMap
{
    /// <summary>
    /// The signals of the global map in one place.
    /// </summary>
    public class GlobalMapSignals
    {
        public StartSwimming StartSwim { get; private set; }

        public GlobalMapSignals(StartSwimming startSwim)
        {
            StartSwim = startSwim;
        }
    }
}
