// Stand-in for Zenject's installers: MonoBehaviour and ScriptableObject ones.
using UnityEngine;

namespace Zenject
{
    /// <summary>The container is injected into an installer before InstallBindings.</summary>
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
