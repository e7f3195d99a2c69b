using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts its phrase, in the current language, on the Text beside it each time it is shown.
/// </summary>
public class LocalisedText : MonoBehaviour
{
    public LocalisedStringData localisedStringData;
    LocalisedStringData _shown;
    LOCALE_ISO _shownLocale;

    void OnEnable()
    {
        UpdateText();
    }

    // A phrase or language set while the text is already showing is put on it as well.
    void LateUpdate()
    {
        if (localisedStringData != _shown || LocalisationProvider.Locale != _shownLocale) UpdateText();
    }

    public void UpdateText()
    {
        _shown = localisedStringData;
        _shownLocale = LocalisationProvider.Locale;
        Text text = GetComponent<Text>();
        if (localisedStringData == null)
        {
            text.text = string.Empty;
            return;
        }

        text.text = LocalisationProvider.Locale == LOCALE_ISO.en ? localisedStringData.English : localisedStringData.SimplifiedChinese;
        text.font = LocalisationProvider.fonts[(int)LocalisationProvider.Locale];
    }
}
