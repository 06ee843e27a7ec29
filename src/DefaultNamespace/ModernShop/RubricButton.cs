/*
 * Button for one shop rubric, with optional decorations: a selection highlight, a mail counter,
 * edge lines, a ribbon and a "soon" label. Set hides every optional decoration, and the other
 * methods then switch on only what the caller asks for.
 */
using ModernShop.Cells;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DefaultNamespace.ModernShop
{
    public class RubricButton : UISimpleButton
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Text _name;
        
        [SerializeField] private GameObject _selectImage;
        
        [Header("Только для почты")]
        [SerializeField]
        private GameObject _mailMark;

        [SerializeField] private Text _mailCounter;
        
        [Header("Спец. вариации рубрик")]
        [SerializeField] private GameObject _lineUp;
        [SerializeField] private GameObject _lineBottom;
        [SerializeField] private ModernShopRibbon _ribbon;
        [SerializeField] private Text _soon;

        [Inject] private ModernShopData _data;

        /// <summary>
        /// Set resets visibility but not icon or name alpha, so a button dimmed by SetSoon stays
        /// dimmed.
        /// </summary>
        public void Set(string icon, string name)
        {
            global::Other.UISupport.UISupport.SetSprite(_icon, icon);
            _name.text = name;
            _ribbon.gameObject.SetActive(false);
            _lineBottom.gameObject.SetActive(false);
            _lineUp.gameObject.SetActive(false);
            _mailMark.SetActive(false);
            _soon.gameObject.SetActive(false);
        }

        public void Select(bool enable)
        {
            _selectImage.SetActive(enable);
        }

        /// <summary>
        /// The mark shows only for a positive count, while the text is updated in every case, so a
        /// count of 0 hides the badge and leaves "0" behind it.
        /// </summary>
        public void SetMailCounter(int count)
        {
            _mailMark.SetActive(count > 0);
            _mailCounter.text = count.ToString();
        }

        public void SetLines(bool lineUp, bool lineBottom)
        {
            _lineUp.SetActive(lineUp);
            _lineBottom.SetActive(lineBottom);
        }

        /// <summary>
        /// The ribbon color comes from the injected shop data, so this works only after the button
        /// has been injected.
        /// </summary>
        public void SetRibbon(TypeRibbon type)
        {
            var color = _data.GetRibbonColor(type);
            _ribbon.Set(type, color);
            _ribbon.gameObject.SetActive(true);
        }

        /// <summary>
        /// Dims the icon and name to half opacity and shows the lowercased label.
        /// </summary>
        public void SetSoon(string soonText)
        {
            var c = _icon.color;
            c.a = 0.5f;
            _icon.color = c;
            c = _name.color;
            c.a = 0.5f;
            _name.color = c;

            _soon.text = soonText.ToLower();
            _soon.gameObject.SetActive(true);
        }
    }
}
