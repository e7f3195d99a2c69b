using UnityEngine;

/// <summary>
/// One phrase in every language the game ships. GUIGameInfo matches messages on the English text.
/// </summary>
[CreateAssetMenu(fileName = "Localised String", menuName = "Localised String")]
public class LocalisedStringData : ScriptableObject
{
    public string English;
    public string SimplifiedChinese;
}
