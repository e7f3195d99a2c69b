using UnityEngine;
using UnityEngine.UI;

public class GUILanguageSelect : MonoBehaviour {

    public Toggle english;
    public Toggle simpleChinese;

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Called from the language toggles; setting the locale is all either one does.
    /// </summary>
    public void English()
    {
        LocalisationProvider.Locale = LOCALE_ISO.en;
    }

    public void SimpleChinese()
    {
        LocalisationProvider.Locale = LOCALE_ISO.cn;
    }
}
