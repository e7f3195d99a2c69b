using UnityEngine;

public enum LOCALE_ISO
{
    en,
    cn
}

/// <summary>
/// The current language, kept in the save data, and the fonts the localised texts use.
/// </summary>
public static class LocalisationProvider
{
    public static Font[] fonts;

    public static LOCALE_ISO Locale
    {
        get { return (LOCALE_ISO)SaveGameManager.prefsData.locale; }
        set { SaveGameManager.prefsData.locale = (int)value; }
    }

    /// <summary>
    /// Fonts are indexed by LOCALE_ISO.
    /// </summary>
    public static void LoadFonts()
    {
        fonts = new Font[] { (Font)Resources.Load("Fonts/English"), (Font)Resources.Load("Fonts/SimplifiedChinese") };
    }
}
