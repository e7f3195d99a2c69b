/*
 * Destroys its own game object half a second after it is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlashController : MonoBehaviour
{
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }

    void OnEnable()
    {
        StartCoroutine(Wait());
    }
}
