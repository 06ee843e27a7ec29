/*
 * Owns the push controller and forwards its click callbacks to the static OnLocalOpened and
 * OnFirebaseOpened actions, which subscribers can set without a PushManager reference; a null
 * action is skipped.
 */
using System;
using UnityEngine;

namespace Push.Local
{
    public class PushManager
    {
        public readonly IPushController Controller;

        public static Action<string> OnFirebaseOpened;
        public static Action<int> OnLocalOpened;

        public PushManager()
        {
            Controller = new LocalPushController(OnLocalPushClicked, OnFirebasePushClicked);
        }

        public void OnLocalPushClicked(int id)
        {
            Debug.Log($"[PushManager]: OnLocalPushClicked = {id}");
            OnLocalOpened?.Invoke(id);
        }
        
        public void OnFirebasePushClicked(string extra)
        {
            Debug.Log($"[PushManager]: OnFirebasePushClicked = {extra}");
            OnFirebaseOpened?.Invoke(extra);
        }
    }
}
