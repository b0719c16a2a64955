/*
 * Picks the active SmartLocalization language and then pushes localized content into the button,
 * text and image items set in the Inspector. Start sets the language first and only then
 * localizes, because each item reads from the language that is active when it runs.
 * LocalizeElements can be called again after a language change to refresh every item.
 */
using UnityEngine;
using SmartLocalization;

public class LocalizationController : MonoBehaviour
{
    public LocalizationUiButton[] uiButtons;
    public LocalizationUiText[] uiTexts;
    public LocalizationUiImage[] uiImages;
    public string defaultLocale = "zh-CHS";

    //--------------------------

    private void Start()
    {
        // Start always passes defaultLocale, so the device culture branch only runs if
        // defaultLocale is set to empty.
        ChangeLocale(defaultLocale);
        LocalizeElements();
    }

    //--------------------------

    public void LocalizeElements()
    {
        for (var i = 0; i < uiButtons.Length; i++)
        {
            uiButtons[i].Localize();
        }

        for (var i = 0; i < uiTexts.Length; i++)
        {
            uiTexts[i].Localize();
        }

        for (var i = 0; i < uiImages.Length; i++)
        {
            uiImages[i].Localize();
        }
    }

    public void ChangeLocale(string forceLang = null)
    {
        // Queried on every call, even when a forced language makes it unused.
        var culture = LanguageManager.Instance.GetDeviceCultureIfSupported();

        if (string.IsNullOrEmpty(forceLang))
        {
            if (culture != null)
            {
                Debug.Log("LocalizationController: change language to " + culture.languageCode);
                LanguageManager.Instance.ChangeLanguage(culture);
            }
            else
            {
                Debug.Log("LocalizationController: change to default language" + defaultLocale);
                LanguageManager.Instance.ChangeLanguage(defaultLocale);
            }
        }
        else
        {
            Debug.Log("LocalizationController: force set language to '" + forceLang + "'");
            LanguageManager.Instance.ChangeLanguage(forceLang);
        }
    }
}
