/*
 * A mail-list cell: Set fills the reward slot, the inherited name text and an upper-cased button
 * label. SetActive shows exactly one of the active and inactive button objects. Listen wires the
 * take button to a callback that receives this cell's index.
 */
using DefaultNamespace.ModernShop;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.ModernShop.Mail
{
    public class MailCell : ModernShopBaseCellView
    {
        [SerializeField] private UIUpgradableResultSlot _slot;
        [SerializeField] private GameObject _activeButton;
        [SerializeField] private GameObject _nonActiveButton;
        [SerializeField] private Text _text;

        public void Set(Item item, int countItem, string name, string buttonName)
        {
            _slot.Set(item, countItem);
            _name.text = name;
            _text.text = buttonName.ToUpper();
        }

        public void SetActive(bool isActive)
        {
            _activeButton.SetActive(isActive);
            _nonActiveButton.SetActive(!isActive);
        }

        public void Listen(System.Action<int> onTake, int index)
        {
            _button.Listen(onTake, index);
        }
    }
}
