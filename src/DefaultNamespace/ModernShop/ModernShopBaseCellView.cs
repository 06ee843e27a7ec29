/*
 * Shared base for shop cells. Subclasses fill the serialized texts and the ribbon, and Listen and
 * Unlisten forward clicks from the optional button together with the cell's uid. SetRibbon takes
 * its color from the injected ModernShopData, so Zenject injection must have run before any Set
 * that calls it.
 */
using System;
using ModernShop.Cells;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.ModernShop
{
    public class ModernShopBaseCellView : MonoBehaviour
    {
        [SerializeField] protected Text _name;
        [SerializeField] protected UISimpleButton _button;
        [SerializeField] protected Text _price;
        [SerializeField] protected ModernShopRibbon _ribbon;
        [SerializeField] protected Text _description;
        [SerializeField] protected GameObject _videoImage;

        [Inject] private ModernShopData _data;

        public virtual void Listen(Action<string> onClick, string uid)
        {
            if (_button != null)
                _button.Listen(onClick, uid);
        }

        public void Unlisten()
        {
            if (_button != null)
                _button.Unlisten();
        }

        protected void SetRibbon(TypeRibbon type)
        {
            var color = _data.GetRibbonColor(type);
            _ribbon.Set(type, color);
        }

        public void Set(string text)
        {
            _name.text = text;
        }

        /// <summary>
        /// Exactly one of the price text and the video image is shown, and the price text is
        /// written even while it is hidden.
        /// </summary>
        protected void SetPrice(string price, bool forVideo)
        {
            _price.gameObject.SetActive(!forVideo);
            _videoImage.SetActive(forVideo);
            _price.text = price;
        }
    }
}
