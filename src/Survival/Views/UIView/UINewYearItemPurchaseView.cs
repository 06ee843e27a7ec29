using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Offers of the seasonal item: button i shows cost i; buttons without an offer are hidden.
    /// </summary>
    public class UINewYearItemPurchaseView : AbstractWindow
    {
        [SerializeField] private UISimpleButton[] _buttons;
        [SerializeField] private Text[] _costs;
        [SerializeField] private UISimpleButton _closeButton;

        public void Set(string[] costs)
        {
            for (var i = 0; i < _buttons.Length; i++) {
                if (i < costs.Length) {
                    _buttons[i].Activate();
                    _costs[i].text = costs[i];
                } else {
                    _buttons[i].Deactivate();
                }
            }
        }

        public void Listen(Action<int> onButton, Action onClose)
        {
            Unlisten();
            for (var i = 0; i < _buttons.Length; i++) {
                _buttons[i].Listen(onButton, i);
            }
            _closeButton.Listen(onClose);
        }

        public override void Unlisten()
        {
            foreach (var button in _buttons) {
                button.Unlisten();
            }
            _closeButton.Unlisten();
        }
    }
}
