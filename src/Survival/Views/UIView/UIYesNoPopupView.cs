using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Question popup with a message and yes and no buttons.
    /// </summary>
    public class UIYesNoPopupView : AbstractWindow
    {
        [SerializeField] private Text _text;
        [SerializeField] private UISimpleButton _yesButton;
        [SerializeField] private UISimpleButton _noButton;

        public void SetText(string text)
        {
            // Set the text before showing; it stays until it is replaced.
            _text.text = text;
        }

        public void Listen(Action onYes, Action onNo)
        {
            // Earlier handlers are unbound first, so only the newest pair fires.
            Unlisten();
            _yesButton.Listen(onYes);
            _noButton.Listen(onNo);
        }

        public override void Unlisten()
        {
            _yesButton.Unlisten();
            _noButton.Unlisten();
        }
    }
}
