/*
 * Lays out the settings panel: Init applies the debug-mode choices, and ReflashSetting runs on
 * every enable to arrange the controls according to whether ad removal was bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUISettings : MonoBehaviour {

	public Toggle audio;
	public Toggle taptic;
	public Button btn_Language;
    public Button btn_removeAD;
	public GameObject BottonBar;
	public GameObject btn_language;

    public void Init()
    {
        if (Yodo1SDKManager.Instance.IsDebugModel)
        {
            // Debug mode fixes the locale to cn; ReflashSetting later reactivates btn_removeAD
            // when removal is not bought, regardless of this.
            LocalisationProvider.Locale = LOCALE_ISO.cn;
            btn_Language.gameObject.SetActive(false);
            btn_removeAD.gameObject.SetActive(false);
        }else
        {
            btn_Language.gameObject.SetActive(true);
            btn_removeAD.gameObject.SetActive(true);

        }
    }

	void OnEnable(){
		ReflashSetting ();
	}

	public void ReflashSetting(){
        if (Yodo1SDKManager.Instance.isBoughtRemoveAD())
        {
            btn_removeAD.gameObject.SetActive(false);
            // The taptic toggle is hidden in both branches; with removal bought two controls sit
            // at x -120 and 120, otherwise three at -190, 0 and 190, all at y 670.
            taptic.gameObject.SetActive(false);
            audio.GetComponent<RectTransform>().localPosition = new Vector3(-120, 670, 0);
            btn_language.GetComponent<RectTransform>().localPosition = new Vector3(120, 670, 0);
        }
        else
        {
            btn_removeAD.gameObject.SetActive(true);
            taptic.gameObject.SetActive(false);
            audio.GetComponent<RectTransform>().localPosition = new Vector3(-190, 670, 0);
            btn_language.GetComponent<RectTransform>().localPosition = new Vector3(0, 670, 0);
            btn_removeAD.GetComponent<RectTransform>().localPosition = new Vector3(190, 670, 0);
        }
	}
	
}
