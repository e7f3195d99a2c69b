/*
 * Builds the climbing column of planks. Each SpawnPlank call first updates the height and plank
 * difficulty levels held on GameManager. It then creates either the opening plank or a random
 * prefab from the collection that PlankToSpawn picks, randomly flips or mirrors it, stacks it
 * above the last active plank and registers it. activePlanks keeps the column in spawn order; its
 * last entry sets the stacking height and the index the next pick must avoid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NaughtyAttributes;
using ScriptableVariables;
using Random = UnityEngine.Random;

/// <summary>
/// PlankManager.cs
/// 
/// Handles the spawning of new planks, removal of old ones and affecting of player oriented planks
/// Contains values that are manageable from the scriptable object data containers, to affect difficulty
/// </summary>

public class PlankManager : MonoBehaviour
{
    public static PlankManager Instance;

    public GameManager _game;

    [Section("Plank Lists and Prefabs")]
    public GameObject initialPlank;
    public GameObject secondaryPlank;
    public List<PlankCollection> plankCollections;
    public List<Plank> activePlanks;

    [Section("Plank Controls")]
    public Transform plankCache;
    public MinMaxVariable plankSpeed;
    public float plankOffset;
    Vector3 _spawnPoint = Vector3.zero;
    int previousPlankNumber;

    [Section("Targets")]
    public GameObject targetPrefab;
    public GameObject targetPrefab2;
    public GameObject powerTarget;
    public GameObject guideTarget;

    Plank _newPlank;

    int flip;
    int mirror;

    void Awake()
    {
        Instance = this;
    }

    public void SpawnPlank(bool _avoidOverSpawn)
    {
        if (_avoidOverSpawn)
        {
            // With the guard on, nothing spawns while four or more planks are active.
            if (activePlanks.Count > 3)
                return;
        }

        CheckDifficulty();

        // The wing threshold grows by the distance reached, not by a fixed step: threshold 10 and
        // distance 12 spawn wings and move the threshold to 22.
        if (_game.furthestDistanceTravelled > _game.wingSpawnScore)
        {
            _game.wingSpawnScore += _game.furthestDistanceTravelled;
            _game.SpawnWings();
        }

        if (activePlanks.Count == 0)
        {
            SpawnFirstPlank();
        }
        else
        {
            // Candidates are shuffled by random Guid keys. The first one whose Plank index differs
            // from the last active plank is taken, and while the player is boosting it must also
            // be a safety plank. The tier from PlankToSpawn is used as an index into
            // plankCollections.
            if (_game.player.Boosting)
            {
                SpawnNormalPlank(plankCollections[PlankToSpawn()].planks.OrderBy(p => Guid.NewGuid()).FirstOrDefault(p => (p.GetComponent<Plank>().index != activePlanks.Last().index) && p.GetComponent<Plank>().safetyPlank));
            }
            else
            {
                SpawnNormalPlank(plankCollections[PlankToSpawn()].planks.OrderBy(p => Guid.NewGuid()).FirstOrDefault(p => (p.GetComponent<Plank>().index != activePlanks.Last().index)));
            }

            Flip();
            Mirror();
            // Start is invoked directly, after the flip and mirror flags are set and before the
            // plank is positioned.
            _newPlank.Start();
        }

        // Runs after instantiation because the offset needs the new plank's dimensions; the plank
        // was created at the previous spawn point and is moved here.
        SetPlankSpawn();

        _newPlank.transform.localScale = new Vector3(_newPlank.flipped == true ? -1 : 1, _newPlank.mirrored == true ? -1 : 1, 5);
        _newPlank.transform.position = _spawnPoint;
        AddPlanksToList(_newPlank);
        AllowTargets(_newPlank);
    }

    void SpawnFirstPlank()
    {
        _newPlank = (Instantiate(initialPlank, _spawnPoint, Quaternion.identity)).GetComponent<Plank>();
    }

    void SpawnSocialPlank()
    {
        _newPlank = (Instantiate(secondaryPlank, _spawnPoint, Quaternion.identity)).GetComponent<Plank>();
    }

    void SpawnNormalPlank(GameObject plank)
    {
        _newPlank = (Instantiate(plank, _spawnPoint, Quaternion.identity)).GetComponent<Plank>();
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.GeneratePlanks(plank.name), "1");
    }

    void AddPlanksToList(Plank plank)
    {
        activePlanks.Add(plank);
        plank.transform.SetParent(plankCache, true);
    }

    void Flip()
    {
        // Integer Range excludes its upper bound, so this is 0 or 1 with even odds; the flag is
        // only ever set to true.
        flip = Random.Range(0, 2);
        if (flip == 1)
            _newPlank.flipped = true;
    }
    void Mirror()
    {
        mirror = Random.Range(0, 2);
        if (mirror == 1)
            _newPlank.mirrored = true;
    }

    void SetPlankSpawn()
    {
        if (activePlanks.Count == 0)
        {
            _spawnPoint = new Vector3(0, 0, 0f);
        }
        else
        {
            // Puts the new plank's bottom edge plankOffset above the top of the last plank: last
            // at y 10 with height 4, new height 6, offset 1 gives 10 + 2 + 3 + 1 = 16.
            _spawnPoint = new Vector3(0, activePlanks.Last().transform.position.y + (activePlanks.Last().dimensions.y / 2) + (_newPlank.dimensions.y / 2) + plankOffset, 0);
        }
    }

    void AllowTargets(Plank plank)
    {
        // Targets appear only once the furthest distance passes 15.
        if (_game.furthestDistanceTravelled > 15)
        {
            plank.AllowBonusTarget = true;
            plank.SpawnTargets();
        }
    }

    public void CheckDifficulty()
    {
        #region Height based difficulty
        // Each call raises each level by at most one and moves its threshold by one step: with
        // threshold 50, step 50 and distance 120, the level rises now and again on the next call,
        // leaving the threshold at 150.
        if (_game.furthestDistanceTravelled > _game.difficultHeightChange)
        {
            _game.difficultHeightChange += _game.difficultyHeightStep;
            _game.difficultyLevel.Value++;
        }
        #endregion

        #region Plank based difficulty
        if (_game.furthestDistanceTravelled > _game.difficultyPlankChange)
        {
            _game.difficultyPlankChange += _game.difficultyPlankStep;
            _game.plankDifficultyLevel.Value++;
        }
        #endregion

        #region Clamping
        // Clamping runs after the increments, so neither level stays above its maximum.
        if (_game.difficultyLevel.Value > _game.MaxDifficulty.Value)
            _game.difficultyLevel.Value = _game.MaxDifficulty.Value;

        if (_game.plankDifficultyLevel.Value > _game.plankMaxDifficulty.Value)
            _game.plankDifficultyLevel.Value = _game.plankMaxDifficulty.Value;

        #endregion
    }

    public int PlankToSpawn()
    {
        int plankTier = 0;
        // randomBuff is 0 to 100, 101 values; "> 80" matches 81 to 100.
        int randomBuff = Random.Range(0, 101);
        // Levels are matched by their string form, so only values printing as 1 to 10 reach a
        // tiered case; anything else gives tier 0.
        switch (_game.plankDifficultyLevel.Value.ToString())
        {
            case "1":
                plankTier = 0;
                break;
            case "2":
                plankTier = 0;
                break;
            case "3":
                if (randomBuff > 80)
                {
                    plankTier = 0;
                }
                else
                {
                    plankTier = 1;
                }
                break;
            case "4":
                if (randomBuff > 80)
                {
                    plankTier = 0;
                }
                else
                {
                    plankTier = 1;
                }
                break;
            case "5":
                // Here 1 to 79 gives tier 1, 82 to 89 gives tier 0, and 0, 80, 81 and 90 to 100
                // give tier 2.
                if (randomBuff > 0 && randomBuff < 80)
                {
                    plankTier = 1;
                }
                else if (randomBuff > 81 && randomBuff < 90)
                {
                    plankTier = 0;
                }
                else
                {
                    plankTier = 2;
                }
                break;
            case "6":
                if (randomBuff > 0 && randomBuff < 80)
                {
                    plankTier = 1;
                }
                else if (randomBuff > 81 && randomBuff < 90)
                {
                    plankTier = 0;
                }
                else
                {
                    plankTier = 2;
                }
                break;
            case "7":
                // Levels 7 and 8 give tier 2 for 0 to 80; levels 9 and 10 swap the tiers.
                if (randomBuff > 80)
                {
                    plankTier = 1;
                }
                else
                {
                    plankTier = 2;
                }
                break;
            case "8":
                if (randomBuff > 80)
                {
                    plankTier = 1;
                }
                else
                {
                    plankTier = 2;
                }
                break;
            case "9":
                if (randomBuff > 80)
                {
                    plankTier = 2;
                }
                else
                {
                    plankTier = 1;
                }
                break;
            case "10":
                if (randomBuff > 80)
                {
                    plankTier = 2;
                }
                else
                {
                    plankTier = 1;
                }
                break;
            default:
                plankTier = 0;
                break;
        }

        return plankTier;
    }

    public void Restart()
    {
        // Walks backwards so a removal never shifts an entry still to be visited; Destroy is
        // deferred by Unity, but the list empties at once.
        for (int i = activePlanks.Count - 1; i >= 0; i--)
        {
            Destroy(activePlanks[i].gameObject);
            activePlanks.Remove(activePlanks[i]);
        }
    }
}
