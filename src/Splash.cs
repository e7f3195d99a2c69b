/*
 * Shows a splash for three seconds, fades the overlay image to full opacity over one second, then
 * loads the Main scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Splash : MonoBehaviour {

	public Image fade;

	// Use this for initialization
	void Start () {
		StartCoroutine (SplashPlay());
	}

	public IEnumerator SplashPlay(){
		yield return new WaitForSeconds (3);
		iTween.FadeTo (fade.gameObject, 1, 1);
		yield return new WaitForSeconds (1);
		SceneManager.LoadScene ("Main");
	}
}
