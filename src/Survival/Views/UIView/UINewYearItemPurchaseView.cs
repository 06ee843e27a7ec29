using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Offers of the seasonal item: button i shows cost i and the amount it gives; buttons
    /// without an offer are hidden.
    /// </summary>
    public class UINewYearItemPurchaseView : AbstractWindow
    {
        [SerializeField] private UISimpleButton[] _buttons;
        [SerializeField] private Text[] _costs;
        [SerializeField] private Text[] _amounts;
        [SerializeField] private UISimpleButton _closeButton;

        public void Set(string[] costs, List<Ingredient> items)
        {
            for (var i = 0; i < _buttons.Length; i++) {
                // costs sets how many buttons show. items needs an entry for each cost, and _costs
                // and _amounts one for each button. Extra costs are ignored.
                if (i < costs.Length) {
                    _buttons[i].Activate();
                    _costs[i].text = costs[i];
                    _amounts[i].text = items[i].Amount.ToString();
                } else {
                    _buttons[i].Deactivate();
                }
            }
        }

        public void Listen(Action<int> onButton, Action onClose)
        {
            Unlisten();
            for (var i = 0; i < _buttons.Length; i++) {
                // Each button passes its index, which matches costs and items as given to Set.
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
