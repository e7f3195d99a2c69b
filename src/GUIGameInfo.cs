/*
 * Shows short localised pop-up messages over the game: a show call sets the text, reveals the
 * label and tweens it up to local y 350, and the completion callback hides it and parks it at y
 * -875 for the next use.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIGameInfo : MonoBehaviour {

	public Text lblCurrentScore;

	public LocalisedText lblBonusScore;

	public LocalisedStringData[] _displayMessage;

	public Image pause;
	public bool switchBool;

    public Transform iphonesXPos;

    void Start(){

		// This opening move sets no completion callback, so the label is not hidden or reset
		// afterwards.
		iTween.MoveTo (lblBonusScore.gameObject, iTween.Hash ("y", 350, "time", .85f, "easeType", iTween.EaseType.easeInOutExpo, "isLocal", true, "onCompleteTarget", gameObject));
	}

	void Update(){
    }




    public void ShowBonusScore(int _bonus, string message) {
		SetBonusScoreText (message);
		lblBonusScore.gameObject.SetActive (true);
		iTween.ScaleTo (lblBonusScore.gameObject, iTween.Hash ("x", 1, "y", 1, "time", 1.5f, "easeType", iTween.EaseType.easeInOutQuad, "isLocal", true));
		iTween.MoveTo (lblBonusScore.gameObject, iTween.Hash ("y", 350, "time", .85f, "easeType", iTween.EaseType.easeInOutQuad, "isLocal", true, "onCompleteTarget", gameObject, "onComplete", "OnShowBonusScoreComplete"));
	}

	public void DisplayMessage(string message){
		SetBonusScoreText (message);

		lblBonusScore.gameObject.SetActive (true);

		iTween.ScaleTo (lblBonusScore.gameObject, iTween.Hash ("x", 1, "y", 1, "time", 1.5f, "easeType", iTween.EaseType.easeInOutQuad, "isLocal", true));
		iTween.MoveTo (lblBonusScore.gameObject, iTween.Hash ("y", 350, "time", .85f, "easeType", iTween.EaseType.easeInOutQuad, "isLocal", true, "onCompleteTarget", gameObject, "onComplete", "OnShowBonusScoreComplete"));
	}
	
	void OnShowBonusScoreComplete() {
		lblBonusScore.gameObject.SetActive (false);

		lblBonusScore.transform.localPosition = new Vector3 (0, -875, 0);
	}

	/// <summary>
	/// Clears the text first, so a null or empty message, or one matching no entry's English text,
	/// leaves the label with no string data; the first match wins.
	/// </summary>
	void SetBonusScoreText(string message) {
		lblBonusScore.localisedStringData = null;

		if (message == string.Empty || message == null) {
			return;
		}
		for (int i = 0; i < _displayMessage.Length; i++) {
			if (_displayMessage [i].English .Equals(message)) {
				lblBonusScore.localisedStringData = _displayMessage [i];
				return;
			}

		}
	}
}
