/*
 * View for the New Year sale window: three buy buttons, two info buttons, a close button, price
 * labels and a countdown label. Listen and Unlisten wire and clear every button.
 * SetButtonPurchased swaps a buy button for its purchased marker at the same index.
 */
using System;
using Survival.Views.UIView;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.NewYear
{
    public class NewYearWindowView : SlidingWindowPrefab
    {
        [SerializeField] private UISimpleButton[] _buttons;
        [SerializeField] private UISimpleButton _closeButton;
        [SerializeField] private GameObject[] _purchasedButtons;

        [SerializeField] private UISimpleButton[] _infoButtons;
        [SerializeField] private Text _textCostButton2;
        [SerializeField] private Text _textCostButton3;
        [SerializeField] private Text _textCounterEndAction;

        /// <summary>
        /// Each of the three buy buttons needs an action; the info buttons report 1-based page
        /// numbers 1 and 2 to the single info handler.
        /// </summary>
        public void Listen(Action onFirst, Action onSecond, Action onThird, Action onClose, Action<int> onInfo)
        {
            _buttons[0].Listen(onFirst);
            _buttons[1].Listen(onSecond);
            _buttons[2].Listen(onThird);
            
            _infoButtons[0].Listen(onInfo, 1);
            _infoButtons[1].Listen(onInfo, 2);
            
            _closeButton.Listen(onClose);
        }

        /// <summary>
        /// Clears buy, info and close buttons alike, so a later Listen starts from no handlers.
        /// </summary>
        public override void Unlisten()
        {
            for (int i=0; i<_buttons.Length; i++)
            {
                _buttons[i].Unlisten();
            }

            for (int i=0; i<_infoButtons.Length; i++)
            {
                _infoButtons[i].Unlisten();
            }

            _closeButton.Unlisten();
        }

        /// <summary>
        /// The index must fit both arrays. An unassigned marker leaves the buy button visible and
        /// active; otherwise the marker is shown and the button hidden.
        /// </summary>
        public void SetButtonPurchased(int index)
        {
            if (_purchasedButtons[index] == null)
            {
                return;
            }
            
            _purchasedButtons[index].SetActive(true);
            _buttons[index].gameObject.SetActive(false);
        }

        /// <summary>
        /// Labels for the second and third buttons' prices, shown as plain numbers.
        /// </summary>
        public void SetCostButtons(int costButton2, int costButton3)
        {
            _textCostButton2.text = costButton2.ToString();
            _textCostButton3.text = costButton3.ToString();
        }

        public void SetEndCounter(string counter)
        {
            _textCounterEndAction.text = counter;
        }
    }
}
