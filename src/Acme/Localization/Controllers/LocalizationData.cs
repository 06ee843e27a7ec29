using System;
using System.Collections.Generic;
using Acme.Localization.Enums;
using UnityEngine;

namespace Acme.Localization.Controllers
{
    /// <summary>
    /// Data asset "Localization": the texts of each language, one entry per key.
    /// </summary>
    public class LocalizationData : ScriptableObject
    {
        public List<LanguageTexts> Languages = new List<LanguageTexts>();

        [Serializable]
        public class LanguageTexts
        {
            public Language Language;
            public List<Entry> Texts = new List<Entry>();
        }

        [Serializable]
        public class Entry
        {
            public string Key;
            public string Text;
        }
    }
}
