/*
 * Handles the three answers of a rate prompt, then closes it, turns off the camera blur and
 * restores the main menu's bottom bar and play button.
 */
using UnityEngine;

public class GooglePop : MonoBehaviour {

	public void CommentClick(int num)
	{
		
		// 0 opens the store review page for this app, 1 sets IsComment true, 2 sets it false; any
		// other number only closes the prompt.
		switch (num) {
		case 0:
			{
				GameManager.Instance.IsComment = false;
				string url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
				Yodo1SDKManager.Instance.AnalyticsData (StaticString.EventAnalyticsKey.click_rate_banner_now, "1");
				Yodo1U3dUtils.openReviewPage (url);
				break;
			}
		case 1:
			{
				GameManager.Instance.IsComment = true;
				Yodo1SDKManager.Instance.AnalyticsData (StaticString.EventAnalyticsKey.click_rate_banner_later, "1");
				break;
			}
		case 2:
			{
				GameManager.Instance.IsComment = false;
				Yodo1SDKManager.Instance.AnalyticsData (StaticString.EventAnalyticsKey.click_rate_banner_never, "1");
				break;
			}
		}
		GameManager.Instance.GooglePop.SetActive (false);
		Camera.main.GetComponent<PostprocessBlur> ().enabled = false;
		GameManager.Instance.guiMainMenu.bottomBar.SetActive (true);
		GameManager.Instance.guiMainMenu.btn_play.SetActive (true);

	}
}
