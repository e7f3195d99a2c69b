/*
 * A ScriptableObject holding the player objects, creatable from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Player Collection", menuName = "Player Collection")]
public class PlayerCollection : ScriptableObject
{
    public GameObject[] players;
}
