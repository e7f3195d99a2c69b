/*
 * Starts every cloud sliding to world x = -200 over 20 seconds at constant speed, then back and
 * forth forever.
 */
using UnityEngine;

public class CloudFlow : MonoBehaviour
{
    public GameObject[] Cloulds;

    void Start()
    {
        for (int i = 0; i < Cloulds.Length; i++)
        {
            iTween.MoveTo(Cloulds[i].gameObject, iTween.Hash("x", -200, "time", 20, "isLocal", false, "easeType", iTween.EaseType.linear, "looptype", "pingpong"));
        }
    }
}
