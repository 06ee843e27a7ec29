using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Popup with a message, one button and a close button.
    /// </summary>
    public class UIPopupWindow1Button : AbstractWindow
    {
        [SerializeField] private Text _text;
        [SerializeField] private UISimpleButton _button;
        [SerializeField] private UISimpleButton _closeButton;

        public override void Show()
        {
            Show(null);
        }

        /// <summary>
        /// Shows the popup above the others, then runs listen.
        /// </summary>
        public virtual void Show(Action listen)
        {
            base.Show();
            ToControl();
            listen?.Invoke();
        }

        /// <summary>
        /// Brings the popup in front of the other windows.
        /// </summary>
        protected virtual void ToControl()
        {
            transform.SetAsLastSibling();
        }

        public void SetText(string text)
        {
            _text.text = text;
        }

        public void Listen(Action onButton, Action onClose)
        {
            Unlisten();
            _button.Listen(onButton);
            _closeButton.Listen(onClose);
        }

        public override void Unlisten()
        {
            _button.Unlisten();
            _closeButton.Unlisten();
        }
    }
}
