/*
 * Shows the configured version label. When the stored version differs, it resets the saved high
 * score and records the new version.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionController : MonoBehaviour
{
    public Text versionText;
    public string versionVal;

    public void Start()
    {
        if (SaveGameManager.prefsData.version != versionVal)
        {
            SaveGameManager.prefsData.highScore = 0;
            SaveGameManager.prefsData.version = versionVal;
        }
        versionText.text = "Version Number - " + versionVal;
    }
}
