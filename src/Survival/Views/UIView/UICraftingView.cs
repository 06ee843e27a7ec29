using System;
using Acme.Gui.Abstractions;
using DefaultNamespace.ModernShop.ShopInCraft;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Crafting window: the title of the open tab, the shop inside crafting and a close button.
    /// </summary>
    public class UICraftingView : AbstractWindow
    {
        [SerializeField] private Text _title;
        [SerializeField] private UISimpleButton _closeButton;
        [SerializeField] private ShopInCraftView _shop;

        public ShopInCraftView Shop => _shop;

        public void Set(string title)
        {
            _title.text = title;
        }

        public void Listen(Action onClose)
        {
            Unlisten();
            _closeButton.Listen(onClose);
        }

        public override void Unlisten()
        {
            _closeButton.Unlisten();
        }
    }
}
