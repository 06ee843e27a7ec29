/*
 * Binds the LocalPushManager.Settings edited on this asset as an instance in the Zenject
 * container, where LocalPushManager's constructor can receive it.
 */
using Push.Local;
using UnityEngine;
using Zenject;

namespace Installers
{
    [CreateAssetMenu(fileName = "LocalPushSettings", menuName = "LocalPush/Settings")]
    public class LocalPushSettingsInstaller : ScriptableObjectInstaller<LocalPushSettingsInstaller>
    {
        [SerializeField] private LocalPushManager.Settings _settings;
        
        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }
    }
}
