/*
 * Flies a balloon along a random path for 45 seconds and then destroys it. The path starts at the
 * spawn position, steps left through random heights and depths, and ends at a fixed point.
 */
using System.Collections;
using UnityEngine;

public class HotairBaloon : MonoBehaviour
{
    Vector3[] path;
    Vector3 rootPosition = Vector3.zero;
    int pointCount = 3;
    float duration = 45f;

    void Start()
    {
        GenerateRandomPath();

        Hashtable hash = new Hashtable();

        hash.Add("time", duration);
        hash.Add("path", path);
        hash.Add("movetopath", false);
        hash.Add("isLocal", false);

        int ran = Random.Range(0, 3);

        if (ran < 3)
        {
            hash.Add("easeType", iTween.EaseType.easeInOutCubic);


            float punchX = Random.Range(-8, 8);
            float punchY = Random.Range(-8, 8);
            float punchZ = Random.Range(0, 16);

            // Adds a looping three-second wobble with a random tilt on each axis.
            iTween.PunchRotation(gameObject, iTween.Hash("amount", new Vector3(punchX, punchY, punchZ), "time", 3, "looptype", "loop"));
        }
        else if (ran < 2)
        {
            hash.Add("easeType", iTween.EaseType.easeInOutSine);
            iTween.RotateAdd(gameObject, new Vector3(0, 0, 15), 3);
        }
        else
        {
            hash.Add("easeType", iTween.EaseType.spring);
        }

        iTween.MoveTo(gameObject, hash);

        // Destroyed when the path time is up.
        Destroy(gameObject, duration);
    }

    void GenerateRandomPath()
    {
        // 2 to 6 segments; path holds pointCount + 1 points, including start and end.
        pointCount = Random.Range(2, 7);
        rootPosition = transform.position;
        path = new Vector3[pointCount + 1];

        int[] yRange = new int[] { -30, 30 };
        // Integer division before conversion: pointCount 3 gives -133, so the inner points sit 133
        // and 266 units left of the start.
        float xDiff = -400 / pointCount;

        path[0] = rootPosition;

        // The last point is always the same world position, whatever the start.
        path[pointCount] = new Vector3(-200, 20, 215);

        for (int i = 1; i < pointCount; i++)
        {
            // Random heights from -30 to 29 and depths from -100 to -1 relative to the start.
            float y = rootPosition.y + Random.Range(yRange[0], yRange[1]);
            float z = rootPosition.z + Random.Range(-100, 0);
            float x = rootPosition.x + xDiff * i;

            path[i] = new Vector3(x, y, z);
        }
    }
}
