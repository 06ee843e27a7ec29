// Stand-in for Zenject's SceneContext and its kernel: runs the installers, injects the scene,
// initializes, ticks each frame and disposes when destroyed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        /// <summary>Filled by the host, as Unity's inspector would.</summary>
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstallerBase> ScriptableObjectInstallers = new List<ScriptableObjectInstallerBase>();
        public List<InstallerBase> NormalInstallers = new List<InstallerBase>();

        private List<IDisposable> _disposables = new List<IDisposable>();

        public DiContainer Container { get; private set; }

        /// <summary>
        /// Installs the bindings, injects every MonoBehaviour of the scene (inactive ones too), resolves the
        /// NonLazy bindings, calls IInitializable.Initialize once, then starts ticking.
        /// </summary>
        public void Run()
        {
            Container = new DiContainer();
            foreach (InstallerBase installer in NormalInstallers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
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
            _disposables = Container.ResolveAll<IDisposable>();
            MonoKernel kernel = gameObject.AddComponent<MonoKernel>();
            kernel.Tickables = Container.ResolveAll<ITickable>();
            kernel.LateTickables = Container.ResolveAll<ILateTickable>();
            kernel.FixedTickables = Container.ResolveAll<IFixedTickable>();
        }

        private void OnDestroy()
        {
            foreach (IDisposable disposable in _disposables) disposable.Dispose();
            _disposables.Clear();
        }
    }

    /// <summary>Calls Tick, LateTick and FixedTick on the scene's bound tickables every frame.</summary>
    public class MonoKernel : MonoBehaviour
    {
        internal List<ITickable> Tickables = new List<ITickable>();
        internal List<ILateTickable> LateTickables = new List<ILateTickable>();
        internal List<IFixedTickable> FixedTickables = new List<IFixedTickable>();

        private void Update() => Tickables.ForEach(t => t.Tick());

        private void LateUpdate() => LateTickables.ForEach(t => t.LateTick());

        private void FixedUpdate() => FixedTickables.ForEach(t => t.FixedTick());
    }
}
