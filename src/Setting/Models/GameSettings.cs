using Acme.Localization.Controllers;
using UnityEngine;

namespace Setting.Models
{
    /// <summary>
    /// Player settings, read from PlayerPrefs at start and written back by Save.
    /// </summary>
    public class GameSettings
    {
        private const string VOLUME_KEY = "Settings.Volume";
        private const string SENSITIVITY_KEY = "Settings.Sensitivity";
        private const string VIBRATION_KEY = "Settings.Vibration";
        private const string GRAPHICS_KEY = "Settings.Graphics";

        private readonly LocalizationManager _localization;

        public GameSettings(LocalizationManager localization)
        {
            _localization = localization;
            Volume = PlayerPrefs.GetFloat(VOLUME_KEY, 1f);
            Sensitivity = PlayerPrefs.GetFloat(SENSITIVITY_KEY, 1f);
            Vibration = PlayerPrefs.GetInt(VIBRATION_KEY, 1) == 1;
            Graphics = PlayerPrefs.GetInt(GRAPHICS_KEY, 1) == 1;
        }

        public float Volume { get; set; }
        public float Sensitivity { get; set; }
        public bool Vibration { get; private set; }

        /// <summary>
        /// True for high graphics quality.
        /// </summary>
        public bool Graphics { get; private set; }

        /// <summary>
        /// Toggles vibration and returns the new state.
        /// </summary>
        public bool ToggleVibration()
        {
            Vibration = !Vibration;
            return Vibration;
        }

        /// <summary>
        /// Toggles high/low graphics and returns the new state.
        /// </summary>
        public bool ToggleGraphics()
        {
            Graphics = !Graphics;
            return Graphics;
        }

        /// <summary>
        /// Vibrates the device when vibration is on.
        /// </summary>
        public void HandleVibration()
        {
            if (Vibration)
            {
                Handheld.Vibrate();
            }
        }

        public void NextLanguage()
        {
            _localization.NextLanguage();
        }

        public void Save()
        {
            PlayerPrefs.SetFloat(VOLUME_KEY, Volume);
            PlayerPrefs.SetFloat(SENSITIVITY_KEY, Sensitivity);
            PlayerPrefs.SetInt(VIBRATION_KEY, Vibration ? 1 : 0);
            PlayerPrefs.SetInt(GRAPHICS_KEY, Graphics ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
