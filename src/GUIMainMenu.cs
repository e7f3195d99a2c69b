/*
 * Sets up the main menu: Start chooses which social and role buttons appear from the SDK manager's
 * flags and shows the saved best score, RefreshHighScore repeats the score part for later updates,
 * and PlayGameButtonPressed starts a game, manages the banner ad and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIMainMenu : MonoBehaviour {

	public Text lblHighScore;

	public Toggle audio;
	public Toggle taptic;
    public Button btn_leaderboard;
    public Button btn_ktPlay;

    public GameObject bestObj;

    public GameObject btn_play;
	public GameObject bottomBar;
    public Button btn_SwitchRole;

    // Use this for initialization
    void Start () {
        if (Yodo1SDKManager.Instance.IsDebugModel)
        {
            btn_ktPlay.gameObject.SetActive(false);
            btn_leaderboard.gameObject.SetActive(false);
        }else
        {
            btn_ktPlay.gameObject.SetActive(true);
            btn_leaderboard.gameObject.SetActive(true);
        }
        
        // This second check overrides the first for btn_ktPlay, so it is shown only when the
        // community flag is on and debug mode is off; the leaderboard depends on debug mode alone.
        if (Yodo1SDKManager.Instance.m_KtCommunity && !Yodo1SDKManager.Instance.IsDebugModel)
        {
            btn_ktPlay.gameObject.SetActive(true);
        }else
        {
            btn_ktPlay.gameObject.SetActive(false);
        }
        if (Yodo1SDKManager.Instance.m_Changerole)
        {
            btn_SwitchRole.gameObject.SetActive(true);
        }else
        {
            btn_SwitchRole.gameObject.SetActive(false);
        }
		
        // A best score of 0 or less hides the best label and clears its text.
        if (SaveGameManager.prefsData.highScore > 0)
        {
            lblHighScore.text = SaveGameManager.prefsData.highScore.ToString();

            bestObj.SetActive (true);
        }else
        {
            lblHighScore.text = string.Empty;

            bestObj.SetActive (false);
        }
	}

	public void RefreshHighScore(){
        if (SaveGameManager.prefsData.highScore > 0)
        {
            lblHighScore.text = SaveGameManager.prefsData.highScore.ToString();

            bestObj.SetActive (true);
        }else
        {
            lblHighScore.text = string.Empty;

            bestObj.SetActive (false);
        }
	}

	// Update is called once per frame
	void Update () {
	}
	
	public void PlayGameButtonPressed () {
		GameManager.Instance.SetState(GameManager.GameState.Game);
		if (Yodo1SDKManager.Instance.m_BannerPlay) {
            if (!Yodo1SDKManager.Instance.isBoughtRemoveAD())
            {    //不购买移除广告
                if (Yodo1SDKManager.Instance.IsShowAD())
                {   //判断是否超出了次数
                    // Any banner already marked as playing is hidden before a new one is shown.
                    if (Yodo1SDKManager.Instance.PlayingBanner)
                    {
                        Yodo1SDKManager.Instance.HideBanner();
                        Yodo1SDKManager.Instance.PlayingBanner = false;
                    }
                    Yodo1SDKManager.Instance.ShowBanner();
                }
            }else
            {
                // After ads are removed by purchase, only an already playing banner is hidden and
                // no new banner is shown.
                if (Yodo1SDKManager.Instance.PlayingBanner)
                {
                    Yodo1SDKManager.Instance.HideBanner();
                    Yodo1SDKManager.Instance.PlayingBanner = false;
                }
            }
		}

		// A playedCount of 0 logs the tutorial click-to-play key; any other count logs the regular
		// play click.
		if (GameManager.Instance.playedCount == 0) {
			Yodo1SDKManager.Instance.AnalyticsData (StaticString.TutorialAnalyticsKey.tutorial_clicktoplay, "1");
		} else {
			Yodo1SDKManager.Instance.AnalyticsData (StaticString.EventAnalyticsKey.click_play, "1");
		}
	}
	
}
