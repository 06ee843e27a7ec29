/*
 * Fills a single-icon shop cell: width (height kept), name, price text, icon sprite, description
 * and ribbon. The price text is always shown here, with no video badge switch.
 */
using DefaultNamespace.ModernShop;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace ModernShop.Cells
{
    public class ModernShopOneItemCellView : ModernShopBaseCellView
    {
        [SerializeField] private Image _icon;

        public void Set(string name, string description, string price,
            string icon, TypeRibbon typeRibbon, float width)
        {
            var rectTransform = GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
            _name.text = name;
            _price.text = price;
            UISupport.SetSprite(_icon, icon);
            _description.text = description;
            SetRibbon(typeRibbon);
        }
    }
}
