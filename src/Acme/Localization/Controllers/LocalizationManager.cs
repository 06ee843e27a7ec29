using System.Collections.Generic;
using Acme.Localization.Enums;
using Acme.Localization.Interfaces;
using UnityEngine;

namespace Acme.Localization.Controllers
{
    /// <summary>
    /// Texts of the current language from the "Localization" data asset. A key without a text
    /// gives the literal "Exception". The chosen language is kept in PlayerPrefs.
    /// </summary>
    public class LocalizationManager : ILocalization, ILocalizationLanguage
    {
        public const string Missing = "Exception";
        private const string LANGUAGE_KEY = "Localization.Language";

        private readonly LocalizationData _data;
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public Language CurrentLanguage { get; private set; }

        public LocalizationManager()
        {
            _data = Resources.Load<LocalizationData>("Localization");
            var saved = PlayerPrefs.GetString(LANGUAGE_KEY, string.Empty);
            var index = _data.Languages.FindIndex(l => l.Language.ToString() == saved);
            SetLanguage(index < 0 ? 0 : index);
        }

        public string Get(string key)
        {
            return Get(key, false);
        }

        /// <summary>
        /// Reads the key "section.key", e.g. Get("Time", "D") is Get("Time.D").
        /// </summary>
        public string Get(string section, string key)
        {
            return Get(section + "." + key, false);
        }

        /// <summary>
        /// Same as Get(section, key); silent skips the warning for a missing key, for callers
        /// that probe whether a text exists.
        /// </summary>
        public string Get(string section, string key, bool silent)
        {
            return Get(section + "." + key, silent);
        }

        /// <summary>
        /// Switches to the next language the data holds, wrapping round to the first.
        /// </summary>
        public void NextLanguage()
        {
            var index = _data.Languages.FindIndex(l => l.Language == CurrentLanguage);
            SetLanguage((index + 1) % _data.Languages.Count);
            PlayerPrefs.SetString(LANGUAGE_KEY, CurrentLanguage.ToString());
            PlayerPrefs.Save();
        }

        private string Get(string key, bool silent)
        {
            string text;
            if (key != null && _texts.TryGetValue(key, out text))
            {
                return text;
            }

            if (!silent)
            {
                Debug.LogWarning($"[Localization] no text for '{key}' in {CurrentLanguage}");
            }
            return Missing;
        }

        private void SetLanguage(int index)
        {
            _texts.Clear();
            if (_data.Languages.Count == 0) return;
            var language = _data.Languages[index];
            CurrentLanguage = language.Language;
            foreach (var entry in language.Texts)
            {
                _texts[entry.Key] = entry.Text;
            }
        }
    }
}
