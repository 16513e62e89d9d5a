/*
 * Sets the language once at startup and saves later changes under "SET_LANGUAGE_CODE".
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LocalizationManager : SingletonPrefab<LocalizationManager>
{
    void Start()
    {
        SmartCultureInfo systemCulture = LanguageManager.Instance.GetDeviceCultureIfSupported();

        if (systemCulture != null)
        {
            // A saved code takes precedence over the device language.
            string currentLangCode = PlayerPrefsX.GetString("SET_LANGUAGE_CODE", systemCulture.languageCode);
            LanguageManager.Instance.defaultLanguage = currentLangCode;
            LanguageManager.Instance.ChangeLanguage(currentLangCode);
        }
        else
        {
            // When the device culture is not supported, English is used and any saved code is not
            // read.
            LanguageManager.Instance.defaultLanguage = "en";
            LanguageManager.Instance.ChangeLanguage("en");
        }
    }

    public void ChangeLang(string langCode)
    {
        LanguageManager.Instance.ChangeLanguage(langCode);
        // The code is saved so that the next Start reuses it.
        PlayerPrefsX.SetString("SET_LANGUAGE_CODE", langCode);
    }
}
