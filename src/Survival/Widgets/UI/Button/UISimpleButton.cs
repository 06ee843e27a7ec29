using System;
using UnityEngine;

namespace Survival.Widgets.UI.Button
{
    /// <summary>
    /// A pressable button: each Listen adds a callback, Click runs them all with the uid or index
    /// given to Listen. A hidden button cannot be pressed.
    /// </summary>
    public class UISimpleButton : MonoBehaviour
    {
        private Action _onClick;

        /// <summary>
        /// Uid passed by the last uid Listen, or null.
        /// </summary>
        public string Uid { get; private set; }

        public void Listen(Action onClick)
        {
            _onClick += onClick;
        }

        public void Listen(Action<int> onClick, int index)
        {
            _onClick += () => onClick(index);
        }

        public void Listen(Action<string> onClick, string uid)
        {
            Uid = uid;
            _onClick += () => onClick(uid);
        }

        public void Unlisten()
        {
            _onClick = null;
        }

        /// <summary>
        /// A press: does nothing while the button is not shown.
        /// </summary>
        public void Click()
        {
            if (!gameObject.activeInHierarchy) return;
            _onClick?.Invoke();
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
