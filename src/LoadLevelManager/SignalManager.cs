using LoadLevelManager.Signals;
using Zenject;

namespace LoadLevelManager
{
    /// <summary>
    /// Declares the signals of loading and leaving a level in a container.
    /// </summary>
    public static class SignalManager
    {
        public static void Declare(DiContainer container)
        {
            container.DeclareSignal<UnloadLevel>();
            container.DeclareSignal<HideBeltBar>();
            container.DeclareSignal<ResetBuilding>();
            container.DeclareSignal<FindConstructionPlace>();
        }
    }
}
