using System.ComponentModel;

using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// The key's text is a Resources path for the button sprites, not displayed text.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class LocalizedButton : MonoBehaviour
    {
        [HideInInspector]
        public string localizedKey = "INSERT_KEY_HERE";
        private LanguageManager langManager { get { return LanguageManager.Instance; } }

        private Button buttonObject;

        void Awake()
        {
            buttonObject = GetComponent<Button>();
        }

        // Use this for initialization
        void Start()
        {
            // Subscribes in Start, after Awake has cached the button.
            langManager.OnChangeLanguage += OnChangeLanguage;
            UpdateButton();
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
            UpdateButton();
        }

        void UpdateButton()
        {
            // Grab text value.
            string resultText = langManager.GetTextValue(localizedKey);

            // If we found a text value for that key, we'll use it and apply the value passed (if any).
            if (resultText == null)
            {
                Debug.LogWarning("Missing translation for key " + localizedKey);
                // The fallback is also loaded as a sprite path.
                resultText = "MissingTranslation";
            }

            // SpriteState is a struct. Edit the copy and assign it back, or the change is lost.
            SpriteState spriteStateObject = buttonObject.spriteState;
            Image imageObject = buttonObject.image;
            Sprite normalSprite = Resources.Load<Sprite>(resultText);
            // Normal and highlighted share one sprite, and pressed loads the same path plus
            // "_pressed". Resources.Load yields null for a missing path.
            spriteStateObject.highlightedSprite = normalSprite;
            imageObject.sprite = normalSprite;
            spriteStateObject.pressedSprite = Resources.Load<Sprite>(resultText + "_pressed");
            buttonObject.spriteState = spriteStateObject;
        }

        /// <summary>
        /// Change the localized key.
        /// </summary>
        /// <param name="newKey">New key. Example is "AlertWindow.Title".</param>
        public void ChangeKey(string newKey)
        {
            localizedKey = newKey;
            UpdateButton();
        }

        /// <summary>
        /// Clears the key.
        /// </summary>
        public void Clear()
        {
            // Clearing points at the "EmptyString" key, which still goes through the lookup.
            ChangeKey("EmptyString");
        }
    }
}
