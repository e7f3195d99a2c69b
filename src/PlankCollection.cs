/*
 * Editor-creatable asset that holds a list of plank objects.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Plank Collection", menuName = "Plank Collection")]
public class PlankCollection : ScriptableObject
{
    public List<GameObject> planks;
}
