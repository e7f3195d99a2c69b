/*
 * Marks a hit target on a plank. Shrink tweens it to zero size, and DestroySelf advances the
 * parent plank's target chain before removing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Target : MonoBehaviour
{
    // "1".."3" name the land_N analytics keys; anything else reports as land_magic.
    public string comboText;
    public int bonusValue;
    public bool dontSpawnNext;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Shrink()
    {
        Debug.Log("Shrink");
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "isLocal", true, "time", 0.65f, "easeType", iTween.EaseType.easeOutBack));
    }

    public void DestroySelf()
    {
        // Calls TargetHit first, so the next target in the chain appears, and then drops this one
        // from the plank's list.
        GetComponentInParent<Plank>().TargetHit();
        GetComponentInParent<Plank>().activeTargets.Remove(gameObject);
        Destroy(gameObject);
    }
}
