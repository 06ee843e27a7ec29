using Zenject;

namespace LoadLevelManager.Signals
{
    /// <summary>
    /// Placement of a building was cancelled.
    /// </summary>
    public class ResetBuilding : Signal<ResetBuilding> { }
}
