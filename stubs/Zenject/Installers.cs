// Stand-in for Zenject's installers: plain, MonoBehaviour and ScriptableObject ones.
using UnityEngine;

namespace Zenject
{
    /// <summary>A plain installer; the container is injected into it before InstallBindings.</summary>
    public abstract class InstallerBase
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        /// <summary>Creates the installer through the container and runs it.</summary>
        public static void Install(DiContainer container) => container.Instantiate<TDerived>().InstallBindings();
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstallerBase : ScriptableObject
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstallerBase
        where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
