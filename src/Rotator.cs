/*
 * Spins the object each frame by vector times speed degrees per second in the chosen space,
 * optionally first turning it by a random whole-degree offset.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField]
    private float speed;
    [SerializeField]
    private Vector3 vector;
    [SerializeField]
    private bool randomOffset;

    private Transform myTrans;
    private Vector3 newEulerAngle;

    [SerializeField]
    private Space space;

    void Start()
    {
        myTrans = transform;
        if (randomOffset)
        {
            myTrans.Rotate(vector * UnityEngine.Random.Range(0, 360));
        }
    }

    void Update()
    {
        myTrans.Rotate(vector * speed * Time.deltaTime, space);
    }
}
