/*
 * Lets the pause screen's resume control unpause the game through the assigned GameManager.
 */
using UnityEngine;

public class GUIPauseScreen : MonoBehaviour {
	
	public GameManager _game;
	public GameObject PauseScreen;

	public UnityEngine.UI.Text timerText;

	public void HidePause (){
		_game.UnPause ();
	}
      
}
