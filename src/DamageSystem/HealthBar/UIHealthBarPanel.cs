using UnityEngine;
using UnityEngine.UI;

namespace DamageSystem.HealthBar
{
    /// <summary>
    /// Health bar of one object: keeps the share of health left and is seen only while allowed.
    /// </summary>
    public class UIHealthBarPanel : MonoBehaviour
    {
        [SerializeField]
        private Slider _slider;

        private float _value = 1f;
        private bool _availableToShow;

        /// <summary>
        /// Allowing the bar shows it at once, forbidding hides it.
        /// </summary>
        public bool AvailableToShow
        {
            set
            {
                _availableToShow = value;
                Show(value);
            }
        }

        public void SetNormalizedValue(float value)
        {
            _value = Mathf.Clamp01(value);
            if (_slider != null)
            {
                _slider.value = _value;
            }
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show && _availableToShow);
        }
    }
}
