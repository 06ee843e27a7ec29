/*
 * Receives push-click messages from native code as strings and relays them to the two callback
 * fields that PushAndroidProvider sets. Only the first instance survives: it renames its object to
 * PushListener, hides it and keeps it across scenes, and any later copy destroys itself.
 */
using System;
using UnityEngine;

namespace Push.Local
{
    public class LocalPushListener : MonoBehaviour
    {
        #region Fields 

        private static LocalPushListener _instanceSdk;

        public Action<int> OnLocalPushClicked;
        public Action<string> OnFirebasePushClicked;

        #endregion

        public void Awake()
        {
            if (_instanceSdk == null)
            {
                _instanceSdk = this;

                gameObject.name = "PushListener";
                gameObject.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        #region Methods 

        public void PUSHED_LOCAL(string pushId)
        {
            // int.Parse throws when the text is not an integer, and then the callback is not
            // invoked.
            var id = int.Parse(pushId);
            Debug.Log("[DTS] Info: onPushLocalRecieve: Notification with id [" + id + "]");
            OnLocalPushClicked?.Invoke(id);
        }

        public void PUSHED_FIREBASE(string extra)
        {
            Debug.Log("[DTS] Info: onPushFirebaseRecieve: Notification with extra [" + extra + "]");
            OnFirebasePushClicked?.Invoke(extra);
        }

        #endregion
    }
}
