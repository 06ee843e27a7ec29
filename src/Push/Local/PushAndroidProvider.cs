/*
 * Implements IPushProvider by calling static methods of the Java class sdk.push.local.PushManager
 * through AndroidStaticBridge. The constructor also creates a GameObject with a LocalPushListener
 * and hands it the click callbacks that native push reports invoke.
 */
using System;
using Extentons.Bridge;
using UnityEngine;

namespace Push.Local
{
    public class PushAndroidProvider : IPushProvider
    {

        #region Fields 
        private readonly LocalPushListener _listener;
        private readonly INativeBridge _bridge;

        #endregion


        #region Mono 

        public PushAndroidProvider(Action<int> onLocal, Action<string> onFirebase)
        {
            _bridge = new AndroidStaticBridge("sdk.push.local.PushManager");
            var go = new GameObject();
            _listener = go.AddComponent<LocalPushListener>();
            _listener.OnLocalPushClicked = onLocal;
            _listener.OnFirebasePushClicked = onFirebase;
        }

        #endregion


        #region Methods 

        public void SendPush(int id, string title, string message, long startDelay, long repeatDelay, int repeatCount)
        {
            // Argument order: id, startDelay, repeatDelay, title, message, repeatCount.
            _bridge.Invoke("startPush", id, startDelay, repeatDelay, title, message, repeatCount);
        }

        public void CancelPush(int id)
        {
            _bridge.Invoke("stopPush", id);
        }

        public void CancelAllPush()
        {
            _bridge.Invoke("stopAll");
        }

        #endregion
    }
}
