// Stand-in for Zenject's SceneContext and its kernel: runs the installers, injects the scene,
// initializes and ticks each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        /// <summary>Filled by the host, as Unity's inspector would.</summary>
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstallerBase> ScriptableObjectInstallers = new List<ScriptableObjectInstallerBase>();

        public DiContainer Container { get; private set; }

        /// <summary>
        /// Installs the bindings, injects every MonoBehaviour of the scene (inactive ones too), resolves the
        /// NonLazy bindings, calls IInitializable.Initialize once, then starts ticking.
        /// </summary>
        public void Run()
        {
            Container = new DiContainer();
            foreach (ScriptableObjectInstallerBase installer in ScriptableObjectInstallers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (MonoInstaller installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>(true))
            {
                if (!(behaviour is MonoInstaller) && behaviour != this) Container.Inject(behaviour);
            }
            foreach (BindInfo binding in Container.NonLazyBindings) Container.ResolveNonLazy(binding);
            foreach (IInitializable initializable in Container.ResolveAll<IInitializable>()) initializable.Initialize();
            MonoKernel kernel = gameObject.AddComponent<MonoKernel>();
            kernel.Tickables = Container.ResolveAll<ITickable>();
            kernel.LateTickables = Container.ResolveAll<ILateTickable>();
        }
    }

    /// <summary>Calls Tick and LateTick on the scene's bound tickables every frame.</summary>
    public class MonoKernel : MonoBehaviour
    {
        internal List<ITickable> Tickables = new List<ITickable>();
        internal List<ILateTickable> LateTickables = new List<ILateTickable>();

        private void Update() => Tickables.ForEach(t => t.Tick());

        private void LateUpdate() => LateTickables.ForEach(t => t.LateTick());
    }
}
