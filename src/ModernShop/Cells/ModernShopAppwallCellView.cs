/*
 * Fills a shop cell for an outside offer: width (height kept), name, icon, description, ribbon and
 * an upper-cased button label.
 */
using DefaultNamespace.ModernShop;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;

namespace ModernShop.Cells
{
    public class ModernShopAppwallCellView : ModernShopBaseCellView
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Text _buttonText;
        [SerializeField] private Image _imageButton;

        public void Set(string name, string description, string icon, TypeRibbon typeRibbon, float width,
            string buttonName, bool enabled = false)
        {
            var rectTransform = GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
            _name.text = name;
            UISupport.SetSprite(_icon, icon);
            _description.text = description;
            SetRibbon(typeRibbon);
            _buttonText.text = buttonName.ToUpper();
            // The button gets the green sprite only when enabled is true, which is not the
            // default; otherwise it gets the grey inactive sprite.
            _imageButton.sprite = UIAtlases.GetSprite(enabled ? "GreenButton" : "GrayInactive2");
        }
    }
}
