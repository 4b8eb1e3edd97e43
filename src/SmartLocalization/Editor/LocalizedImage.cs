using System.ComponentModel;

using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// Same lookup as LocalizedText, but the resulting text names a sprite under Resources.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class LocalizedImage : MonoBehaviour
    {
        [HideInInspector]
        public string localizedKey = "INSERT_KEY_HERE";
        private object[] values;
        private LanguageManager langManager { get { return LanguageManager.Instance; } }
        private Image ImageObject;

        void Awake()
        {
            ImageObject = GetComponent<Image>();
        }

        // Use this for initialization
        void Start()
        {
            langManager.OnChangeLanguage += OnChangeLanguage;
            UpdateImage();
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
            UpdateImage();
        }

        void UpdateImage()
        {
            // Grab text value.
            string resultText;

            // With values, the key's text is a format string. Example: "flag_{0}" with { "es" }
            // loads "flag_es".
            if (values != null && values.Length > 0)
            {
                // If we found a text value for that key, we'll use it and apply the value passed (if any).
                if (langManager.GetTextValue(localizedKey) != null)
                {
                    // string.Format throws if the text uses a placeholder index beyond the values
                    // given.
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
                    resultText = "MissingTranslation";
                }
            }
            // A missing resource leaves the image with a null sprite.
            ImageObject.sprite = Resources.Load<Sprite>(resultText);
        }

        /// <summary>
        /// Change the localized key.
        /// </summary>
        /// <param name="newKey">New key. Example is "AlertWindow.Title".</param>
        public void ChangeKey(string newKey)
        {
            localizedKey = newKey;
            UpdateImage();
        }

        public void ChangeValues(object[] newValues)
        {
            values = newValues;
            UpdateImage();
        }

        /// <summary>
        /// Sets both before a single update, so no update runs with a mismatched key and values.
        /// </summary>
        public void ChangeKeyAndValues(string newKey, object[] newValues)
        {
            localizedKey = newKey;
            values = newValues;
            UpdateImage();
        }

        /// <summary>
        /// Clears the key.
        /// </summary>
        public void Clear()
        {
            // Values are cleared before the key changes, so the new key is never formatted. Each
            // call refreshes, so the image updates twice.
            ChangeValues(null);
            ChangeKey("EmptyString");
        }
    }
}
