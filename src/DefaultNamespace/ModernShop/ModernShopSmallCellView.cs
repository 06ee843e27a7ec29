/*
 * Fills a narrow one-item shop cell: width (height kept), name, item and quantity, price or video
 * badge through SetPrice, description and ribbon.
 */
using Things.Models;
using UnityEngine;

namespace DefaultNamespace.ModernShop
{
    public class ModernShopSmallCellView : ModernShopBaseCellView
    {
        [SerializeField] private UIUpgradableResultSlot _slot;

        public void Set(string name, string description, Item item, int quantity,  string price,
            TypeRibbon typeRibbon, bool forVideo, float width)
        {
            var rectTransform = GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
            _name.text = name;
            _slot.Set(item, quantity);
            SetPrice(price, forVideo);
            _description.text = description;
            SetRibbon(typeRibbon);
        }
    }
}
