using SmartLocalization;
using UnityEngine;

/// <summary>
/// This script sets the current language to whatever language is showing on a user's device.
/// </summary>
public class LanguageSetter : MonoBehaviour
{
    public static LanguageSetter Instance
    {
        get
        {
            return m_Instance;
        }
    }
    static LanguageSetter m_Instance = null;

    // Use this for initialization
    void Awake()
    {
        // Singleton
        if (m_Instance != null)
        {
            // A later instance replaces the earlier one by destroying the earlier one's whole game
            // object.
            Destroy(m_Instance.gameObject);
        }
        m_Instance = this;

        // Handlers already registered are dropped below. Localized components subscribe in their
        // own Start.
        LanguageManager thisLanguageManager = LanguageManager.Instance;

        // Remove callback
        thisLanguageManager.OnChangeLanguage = null;

        //Grab device language
        SmartCultureInfo systemLanguage = thisLanguageManager.GetDeviceCultureIfSupported();

        //If the device language is not supported, English is the default.
        if (systemLanguage == null)
        {
            // Assumes an English culture exists, since its code is read below.
            systemLanguage = thisLanguageManager.GetCultureInfo("en");
        }

        thisLanguageManager.ChangeLanguage(systemLanguage.languageCode);
    }
}
