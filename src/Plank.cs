/*
 * Describes one platform plank and the chain of targets it spawns. Start measures the plank's
 * height and caches PlankManager, which must happen before SpawnTargets. SpawnTargets may place a
 * first target at one of the plank's marker transforms; each TargetHit then spawns the next prefab
 * at the next marker, up to the fourth. Spawned targets become children of the plank and are
 * tracked in activeTargets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Plank : MonoBehaviour
{
    public int index;
    public Vector2 dimensions;
    public bool flipped;
    public bool mirrored = false;
    private Bounds _bounds = new Bounds();
    public bool safetyPlank;
    public bool _allowBonusTarget;
    int targetsHit = 0;

    public bool AllowBonusTarget
    {
        get
        {
            return _allowBonusTarget;
        }
        set
        {
            _allowBonusTarget = value;
        }
    }

    // The target that is to spawn from the list of targets. ie, spawn the 2nd target on those prefabs that have one.
    public float targetToSpawn;

    public float difficultyLevel;

    public GameObject[] targets;

    public List<GameObject> activeTargets;

    private PlankManager planks;
    public Transform superguideSpawn;

    public void Start()
    {
        Bounds bounds = new Bounds();
        bool found = false;
        // Combines the bounds of the plank and its children so dimensions.y is the full height
        // (twice the extents).
        GameManager.GetBoundWithChildren(transform, ref bounds, ref found);

        dimensions.y = bounds.extents.y * 2;

        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);

        // SpawnTargets and InstantiateTargetAtPosition read prefabs from this, so they need Start
        // to have run first.
        planks = PlankManager.Instance;
    }

    public void SpawnTargets()
    {
        // Integer range 0 to 100: below 40 spawns a bonus target at the first marker, 42 to 79 a
        // guide target at a random one of the first three, and the rest return without spawning.
        int random = Random.Range(0, 101);

        if (transform.localScale.y == -1)
        {
            targets = targets.Reverse().ToArray();
        }

        if (random < 40)
        {
            if (_allowBonusTarget && targets[0] != null)
            {
                InstantiateTargetAtPosition(planks.targetPrefab, targets[0].transform.position);
                // Restarts the hit chain, so the next TargetHit spawns at the second marker.
                this.targetsHit = 0;
            }
        }
        else if (random > 41 && random < 80)
        {
            if (_allowBonusTarget)
            {
                int index = Random.Range(0, 3);

                if (targets[index])
                {
                    // Guide targets are flagged in InstantiateTargetAtPosition.
                    InstantiateTargetAtPosition(planks.guideTarget, targets[index].transform.position);
                }
            }
        }
        else
        {
            return;
        }
    }

    public void TargetHit()
    {
        this.targetsHit += 1;
        // First hit spawns at marker 1, second a power target at marker 2, third at marker 3;
        // later hits spawn nothing.
        switch (targetsHit)
        {
            case 1:                
                {
                    if (this.targets.Length >= 2)
                    {
                        InstantiateTargetAtPosition(this.planks.targetPrefab2, this.targets[1].transform.position);
                    }       
                    break;
                }
            case 2:
                {                    
                    if (this.targets.Length >= 3)
                    {
                        InstantiateTargetAtPosition(this.planks.powerTarget, this.targets[2].transform.position);
                    }             
                    break;
                }
            case 3:
                {                 
                    if (this.targets.Length >= 4)
                    {
                        InstantiateTargetAtPosition(this.planks.targetPrefab, this.targets[3].transform.position);
                    }        
                    break;
                }
        }
    }

    void InstantiateTargetAtPosition(GameObject _prefab, Vector3 _pos)
    {
        GameObject target = Instantiate(_prefab, _pos, Quaternion.identity);
        // The prefab must carry a Target component, or GetComponent returns null here.
        activeTargets.Add(target.GetComponent<Target>().gameObject);
        target.transform.SetParent(transform);

        if (_prefab == planks.guideTarget)
        {
            target.GetComponent<Target>().dontSpawnNext = true;
        }
    }
}
