using Zenject;

namespace LoadLevelManager.Signals
{
    /// <summary>
    /// The level is about to be left: save and let go of the scene.
    /// </summary>
    public class UnloadLevel : Signal<UnloadLevel> { }
}
