/*
 * A ScriptableObject holding the background objects, creatable from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Background Collection", menuName = "Background Collection")]
public class BackgroundCollection : ScriptableObject
{
    public GameObject[] backgroundCollection;
}
