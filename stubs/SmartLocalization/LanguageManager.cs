// Replacement for the Smart Localization package's LanguageManager and SmartCultureInfo, not the
// package itself: the texts of one language at a time, read from the language files shipped in
// Resources/Localization (one JSON object of key -> text per language code).
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
    }

    public class LanguageManager
    {
        public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

        private static LanguageManager instance;

        public ChangeLanguageEventHandler OnChangeLanguage;

        private Dictionary<string, string> texts;

        private LanguageManager()
        {
            texts = Read("en");
        }

        /// <summary>
        /// Made on first use, with English loaded.
        /// </summary>
        public static LanguageManager Instance => instance ??= new LanguageManager();

        public static bool HasInstance => instance != null;

        /// <summary>
        /// Null for a key the current language doesn't hold.
        /// </summary>
        public string GetTextValue(string key) => texts.TryGetValue(key, out string text) ? text : null;

        /// <summary>
        /// Null for a language with no file.
        /// </summary>
        public SmartCultureInfo GetCultureInfo(string languageCode)
        {
            return Resources.Load<TextAsset>("Localization/" + languageCode) == null ? null : new SmartCultureInfo { languageCode = languageCode };
        }

        public SmartCultureInfo GetDeviceCultureIfSupported() => GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

        public void ChangeLanguage(string languageCode)
        {
            texts = Read(languageCode);
            OnChangeLanguage?.Invoke(this);
        }

        private static Dictionary<string, string> Read(string languageCode)
        {
            TextAsset file = Resources.Load<TextAsset>("Localization/" + languageCode);
            return file == null ? null : JsonSerializer.Deserialize<Dictionary<string, string>>(file.text);
        }
    }
}
