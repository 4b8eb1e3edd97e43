using System.ComponentModel;

using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Shows the looked-up text, optionally upper-cased, and refreshes on every language change.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour
	{
		public bool Uppercase;

        [HideInInspector]
		public string localizedKey = "INSERT_KEY_HERE";
        private object[] values;
        private LanguageManager langManager { get { return LanguageManager.Instance; } }
        /// <summary>
        /// Returns the text as currently shown, after formatting and casing.
        /// </summary>
        public string Text
        {
            get
            {
                return textObject.text;
            }
        }
        private Text textObject;

        void Awake()
        {
            textObject = GetComponent<Text>();
        }

        // Use this for initialization
        void Start()
        {
            // Subscribes in Start, after Awake has cached the Text component.
            langManager.OnChangeLanguage += OnChangeLanguage;
            UpdateText();
        }

        void OnDestroy()
        {
            // Checked first so teardown doesn't go through Instance when no manager exists.
            if (LanguageManager.HasInstance)
            {
                langManager.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        void OnChangeLanguage(LanguageManager thisLanguageManager)
        {
            UpdateText();
        }

        void UpdateText()
        {
            // Grab text value.
            string resultText;

            if (values != null && values.Length > 0)
            {
                // If we found a text value for that key, we'll use it and apply the value passed (if any).
                if (langManager.GetTextValue(localizedKey) != null)
                {
                    // Values fill the key's placeholders. Example: "Score: {0}" with { 12 } shows
                    // "Score: 12".
                    resultText = string.Format(langManager.GetTextValue(localizedKey), values);
                }
                else
                {
                    Debug.LogWarning("Missing translation for key " + localizedKey);
                    resultText = "MissingTranslation";
                }
            }
            else
            {
                resultText = langManager.GetTextValue(localizedKey);

                // If we found a text value for that key, we'll use it and apply the value passed (if any).
                if (resultText == null)
                {
                    Debug.LogWarning("Missing translation for key " + localizedKey);
                    // A missing key shows a visible placeholder and logs a warning instead of
                    // failing.
                    resultText = "MissingTranslation";
                }
            }
            // ToUpper follows the current culture.
            if (Uppercase)
                textObject.text = resultText.ToUpper();
            else
                textObject.text = resultText;
        }

        /// <summary>
        /// Change the localized key.
        /// </summary>
        /// <param name="newKey">New key. Example is "AlertWindow.Title".</param>
        public void ChangeKey(string newKey)
        {
            localizedKey = newKey;
            UpdateText();
        }

        public void ChangeValues(object[] newValues)
        {
            values = newValues;
            UpdateText();
        }

        /// <summary>
        /// Sets both before a single update, so no update runs with a mismatched key and values.
        /// </summary>
        public void ChangeKeyAndValues(string newKey, object[] newValues)
        {
            localizedKey = newKey;
            values = newValues;
            UpdateText();
        }

        /// <summary>
        /// Clears the key.
        /// </summary>
        public void Clear()
        {
            // Values are cleared before the key changes, so the new key is never formatted. The
            // text updates twice.
            ChangeValues(null);
            ChangeKey("EmptyString");
        }
    }
}
