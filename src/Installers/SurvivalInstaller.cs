using System;
using Zenject;

namespace Installers
{
    /// <summary>
    /// The Game scene's installer: binds the game and raises OnQuit when the application quits.
    /// </summary>
    public class SurvivalInstaller : MonoInstaller
    {
        public static event Action OnQuit;

        public override void InstallBindings()
        {
        }

        private void OnApplicationQuit()
        {
            OnQuit?.Invoke();
        }
    }
}
