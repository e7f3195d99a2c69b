using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks trunks from the collection one above the other, as PlankManager does planks. GameManager
/// scrolls them down, culls them and asks for new ones.
/// </summary>
public class TrunkManager : MonoBehaviour
{
    public TrunkCollection trunkCollection;
    public List<Trunk> activeTrunks;
    public Transform trunkSpawn;
    public float trunkHeight;

    Vector3 _startPosition;

    void Awake()
    {
        _startPosition = trunkSpawn.position;
    }

    public void SpawnTrunk()
    {
        GameObject _prefab = trunkCollection.trunkCollection[Random.Range(0, trunkCollection.trunkCollection.Length)];
        activeTrunks.Add(Instantiate(_prefab, trunkSpawn.position, Quaternion.identity).GetComponent<Trunk>());
        trunkSpawn.position += Vector3.up * trunkHeight;
    }

    public void Restart()
    {
        for (int i = activeTrunks.Count - 1; i >= 0; i--)
        {
            Destroy(activeTrunks[i].gameObject);
            activeTrunks.Remove(activeTrunks[i]);
        }

        trunkSpawn.position = _startPosition;
    }
}
