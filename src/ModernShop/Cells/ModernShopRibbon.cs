/*
 * Shows a shop ribbon tinted with the given color and labeled with the upper-cased enum name.
 * TypeRibbon.None deactivates the object and sets nothing else.
 */
using DefaultNamespace.ModernShop;
using UnityEngine;

namespace ModernShop.Cells
{
    public class ModernShopRibbon : MonoBehaviour
    {
        [Zenject.InjectAttribute] private ModernShopData _data;

        UnityEngine.UI.Image _image;
        UnityEngine.UI.Text _text;

        public void Set(TypeRibbon typeRibbon, Color color)
        {
            gameObject.SetActive(typeRibbon != TypeRibbon.None);
            if(typeRibbon == TypeRibbon.None) return;
            // The child Image and Text are found once, including inactive children, and then
            // cached.
            if (_image == null)
                _image = GetComponentInChildren<UnityEngine.UI.Image>(true);
            if (_text == null)
                _text = GetComponentInChildren<UnityEngine.UI.Text>(true);

            _image.color = color;
            _text.text = typeRibbon.ToString().ToUpper();
        }
    }
}
