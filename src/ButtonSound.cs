/*
 * Plays the GameManager's target-hit clip once through the AudioSource on the GameManager's
 * object.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void PlaySound()
    {
        GameManager.Instance.GetComponent<AudioSource>().PlayOneShot(GameManager.Instance.sfxTargetHit);
    }
}
