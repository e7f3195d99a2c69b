using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts its phrase, in the current language, on the Text beside it each time it is shown.
/// </summary>
public class LocalisedText : MonoBehaviour
{
    public LocalisedStringData localisedStringData;
    LocalisedStringData _shown;

    void OnEnable()
    {
        UpdateText();
    }

    // A phrase set while the text is already showing is put on it as well.
    void LateUpdate()
    {
        if (localisedStringData != _shown) UpdateText();
    }

    public void UpdateText()
    {
        _shown = localisedStringData;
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
