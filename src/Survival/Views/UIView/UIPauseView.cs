using System;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIView
{
    /// <summary>
    /// Pause (settings) window: volume and sensitivity sliders, setting toggles and links.
    /// Social buttons pass the id at the same index of _socialIds; the VK button passes "VK".
    /// </summary>
    public class UIPauseView : AbstractWindow
    {
        [SerializeField] private Slider _volume;
        [SerializeField] private Slider _sensitivity;
        [SerializeField] private Text _vibration;
        [SerializeField] private Text _graphics;
        [SerializeField] private UISimpleButton _closeButton;
        [SerializeField] private UISimpleButton _languageButton;
        [SerializeField] private UISimpleButton _vibrateButton;
        [SerializeField] private UISimpleButton _graphicsButton;
        [SerializeField] private UISimpleButton _restoreButton;
        [SerializeField] private UISimpleButton _newGameButton;
        [SerializeField] private UISimpleButton _rateUsButton;
        [SerializeField] private UISimpleButton _vkontakteButton;
        [SerializeField] private UISimpleButton[] _socialButtons;
        /// <summary>
        /// Default ids, which can be overridden in the inspector. There must be an entry for every
        /// social button, at the same index.
        /// </summary>
        [SerializeField] private string[] _socialIds = {"Facebook", "Instagram", "Telegram"};

        public void Listen(Action onClose, Action<float> onVolume, Action<float> onSensitivity, Action onLanguage,
            Action onVibrate, Action onGraphics, Action onRestore, Action onNewGame, Action<string> onSocial,
            Action onRateUs)
        {
            // Slider listeners add up, so the earlier ones are removed first.
            Unlisten();
            _closeButton.Listen(onClose);
            _volume.onValueChanged.AddListener(value => onVolume(value));
            _sensitivity.onValueChanged.AddListener(value => onSensitivity(value));
            _languageButton.Listen(onLanguage);
            _vibrateButton.Listen(onVibrate);
            _graphicsButton.Listen(onGraphics);
            _restoreButton.Listen(onRestore);
            _newGameButton.Listen(onNewGame);
            _rateUsButton.Listen(onRateUs);
            _vkontakteButton.Listen(onSocial, "VK");
            for (var i = 0; i < _socialButtons.Length; i++) {
                _socialButtons[i].Listen(onSocial, _socialIds[i]);
            }
        }

        public override void Unlisten()
        {
            _closeButton.Unlisten();
            // RemoveAllListeners drops only listeners added from code, not those set in the
            // inspector.
            _volume.onValueChanged.RemoveAllListeners();
            _sensitivity.onValueChanged.RemoveAllListeners();
            _languageButton.Unlisten();
            _vibrateButton.Unlisten();
            _graphicsButton.Unlisten();
            _restoreButton.Unlisten();
            _newGameButton.Unlisten();
            _rateUsButton.Unlisten();
            _vkontakteButton.Unlisten();
            foreach (var button in _socialButtons) {
                button.Unlisten();
            }
        }

        public void SetVolume(float volume)
        {
            // Setting a Slider's value from code also raises onValueChanged, so after Listen this
            // calls onVolume.
            _volume.value = volume;
        }

        public void SetSensitivity(float sensitivity)
        {
            // As with volume, this raises onSensitivity after Listen.
            _sensitivity.value = sensitivity;
        }

        public void SetVibration(bool vibration)
        {
            // The bool's own text is shown, True or False.
            _vibration.text = vibration.ToString();
        }

        public void SetGraphics(bool graphics)
        {
            _graphics.text = graphics.ToString();
        }

        /// <summary>
        /// The VK social button is shown only where VK is used.
        /// </summary>
        public void SetVisibleVkontakteButton(bool visible)
        {
            _vkontakteButton.gameObject.SetActive(visible);
        }
    }
}
