/*
 * Editor-creatable asset that holds an array of trunk objects.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Trunk Collection", menuName = "Trunk Collection")]
public class TrunkCollection : ScriptableObject
{
    public GameObject[] trunkCollection;
}
