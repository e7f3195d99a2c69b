/*
 * Drives a wall display of a random phrase and the player's best score: the score and tutorial
 * parts appear only when GameManager's highScore is above 50, and Update hides the tutorial once
 * the game state becomes Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraffitiWall : MonoBehaviour {

	public LocalisedStringData[] phrases;
	public LocalisedText randomPhrase;

	public Transform highScore;
	public Text playerScore;
	public Transform basicTutorial;

	// Use this for initialization
	void Start () {
		if (GameManager.Instance.highScore <= 50) {
			highScore.gameObject.SetActive (false);
			basicTutorial.gameObject.SetActive (false);
		} else {
			highScore.gameObject.SetActive (true);
			basicTutorial.gameObject.SetActive (true);
		}
	}
	
	void Update(){
		if (GameManager.Instance.gameState == GameManager.GameState.Game) {
			if (basicTutorial.gameObject.activeSelf ) {
				basicTutorial.gameObject.SetActive (false);
			}
		} 
	}

	public void SetGraffitiWall(){
		// The int Random.Range excludes its upper bound, so every index is valid when phrases is
		// non-empty.
		randomPhrase.localisedStringData = phrases[Random.Range(0,phrases.Length)];
		randomPhrase.UpdateText();

		playerScore.text = GameManager.Instance.highScore.ToString ();
		// Example: a highScore of 50 hides both parts, 51 shows them.
		if (GameManager.Instance.highScore <= 50) {
			highScore.gameObject.SetActive (false);
			basicTutorial.gameObject.SetActive (false);
		} else {
			highScore.gameObject.SetActive (true);
			basicTutorial.gameObject.SetActive (true);
		}
	}
	

}
