/*
 * Runs the end-of-run screen. OnEnable resets the revive countdown, fills in the distance label
 * and picks a random localised message, and Update drains the countdown while revive is possible.
 * Once it reaches zero, ShowButtons reveals home, restart and share and may show an interstitial
 * ad, and HideButtons removes the timer and revive button. ShowThisAdvertisement is set on each
 * enable and cleared on first use, so the ad is tried at most once per opening.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GUI end splash.
/// 
/// Responsible for showing the GUI only when its active, and defining
/// what to do when the buttons are pressed.
/// 
/// </summary>
public class GUIEndSplash : MonoBehaviour {
	
	public Text lblHighScore;
	
	public GameManager _game;

	public GameObject reviveButton;

	public float countDownTimer;

	public Image timerImage;

	public LocalisedText highscoreText;

	public LocalisedStringData[] okayMessage;

	public LocalisedStringData[] greatMessage;

	public LocalisedStringData[] highMessage;

	public Text timerText;

	public GameObject timerObj;
	public GameObject homeButton;
	public GameObject restartButton;

	public float endTimer;
	private float m_timeSpan =5f; 

	public bool ad = false;
	bool ShowThisAdvertisement = false;

    public GameObject shareButton;

	public float TimeSpan{

		get{ 
			return m_timeSpan;
		}
	}

	void OnEnable () {
		endTimer = m_timeSpan;

		timerImage.fillAmount = 1;

		lblHighScore.text = _game.furthestDistanceTravelled.ToString();

		int random = Random.Range (0, highMessage.Length);

		int okayRandom = Random.Range (0, okayMessage.Length);

		int greatRandom = Random.Range (0,greatMessage.Length);

		// A current score above 10 picks a random great message, otherwise an okay one; the array
		// that gets indexed needs at least one entry.
		highscoreText.localisedStringData = _game.currentScore > 10 ? greatMessage [greatRandom] : okayMessage[okayRandom];

		// Beating the saved high score replaces that message with a high-score one and pulses the
		// label up to scale 1.3 and back in a ping-pong loop.
		if (_game.furthestDistanceTravelled > SaveGameManager.prefsData.highScore) {
			lblHighScore.text = _game.furthestDistanceTravelled.ToString();
			highscoreText.localisedStringData = highMessage [random];

			iTween.ScaleTo (lblHighScore.gameObject, iTween.Hash ("x", 1.3, "y", 1.3, "time", 0.85f, "easeType", iTween.EaseType.easeInOutCirc, "isLocal", true, "looptype", iTween.LoopType.pingPong));

		}

		if (_game) {
			iTween.ScaleFrom (reviveButton, iTween.Hash ("x", 0, "y", 0, "z", 0, "isLocal", true, "time", .25f, "easeType", iTween.EaseType.easeOutCirc));
		}

		ShowThisAdvertisement = true;

	}

	void OnDisable(){

	}
	
	void Update () {
		if (!ad) {
			if (_game.CanRevive ) {

				// Example: with a span of 5, countdownSpeed 1 and 2 seconds elapsed, endTimer is 3
				// and the fill is 0.6; while CanRevive is false or ad is true the timer holds.
				endTimer -= 1f * Time.deltaTime * _game.countdownSpeed;
				timerImage.fillAmount = endTimer / m_timeSpan;

				countDownTimer = endTimer;
			}
		}

		if (endTimer <= 0) {
			ShowButtons ();
			HideButtons ();
		}

		timerText.text = countDownTimer.ToString ("f0");

	}
	
	public void OnReplayPressed () {
		gameObject.SetActive (false);
		_game.ReloadScene ();
	}

	public void ShowButtons(){
		homeButton.SetActive (true);
		restartButton.SetActive (true);
		shareButton.SetActive (true);
		if (Yodo1SDKManager.Instance.m_InterstitialAd) {
			if (ShowThisAdvertisement) {
				ShowThisAdvertisement = false;
                if (!Yodo1SDKManager.Instance.isBoughtRemoveAD() 
                    && Yodo1SDKManager.Instance.IsShowAD()
                    && Yodo1SDKManager.Instance.IsTimes
                    && !Yodo1SDKManager.Instance.IsPlayVideoInReview) 
                {
                    Yodo1SDKManager.Instance.ShowAD();
				}
			}
		}
	}

	public void HideButtons()
	{
		timerObj.SetActive (false);
		reviveButton.SetActive (false);
	}

}
