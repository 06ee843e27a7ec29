using LoadLevelManager.Signals;
using UnityEngine.SceneManagement;

namespace Construct.Controllers
{
    /// <summary>
    /// Switches scenes; the current level hears UnloadLevel first, so it can save and let go.
    /// </summary>
    public class LevelManager
    {
        private readonly UnloadLevel _unloadLevel;

        public LevelManager(UnloadLevel unloadLevel)
        {
            _unloadLevel = unloadLevel;
        }

        public void LoadScene(string scene)
        {
            _unloadLevel.Fire();
            SceneManager.LoadScene(scene);
        }
    }
}
