using System;
using Acme.Gui.Abstractions;
using Other.UISupport;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Shows what a purchase gave: icon, amount and, for an item (not dublons), its name.
    /// </summary>
    public class PurchaseDonePopup : AbstractWindow
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Text _amount;
        [SerializeField] private Text _name;
        [SerializeField] private UISimpleButton _okButton;
        [SerializeField] private UISimpleButton _closeButton;

        public void Set(string icon, int amount, bool isDublons, string name)
        {
            UISupport.SetSprite(_icon, icon);
            _amount.text = amount.ToString();
            // The name is always written but is shown only for an item, not for dublons.
            _name.text = name;
            _name.gameObject.SetActive(!isDublons);
        }

        public void Listen(Action onOk, Action onClose)
        {
            // Clears the handlers of an earlier Listen, so a reopened popup does not fire them
            // twice.
            Unlisten();
            _okButton.Listen(onOk);
            _closeButton.Listen(onClose);
        }

        public override void Unlisten()
        {
            _okButton.Unlisten();
            _closeButton.Unlisten();
        }
    }
}
