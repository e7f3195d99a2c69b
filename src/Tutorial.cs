/*
 * Runs tutorial prompts. It ramps Time.timeScale down or back up over half a second of real time,
 * and it toggles the drag and tap instruction objects, which never show together. ShowTap keeps
 * game.listenForInput off until its prompt appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public GameObject dragInstruction;
    public GameObject tapInstruction;
    public bool slowTime;
    public int tutJumps;
    public GameManager game;

    /// <summary>
    /// Ramps time from 1 to 0 and counts the slow-downs in tutJumps.
    /// </summary>
    public void SlowTime ()
    {
        StartCoroutine (ScaleTime (1f, 0f, 0.5f, true));
        slowTime = true;
        tutJumps = tutJumps + 1;
    }

    public void NormalSpeed ()
    {
        TapInfo (false);
        DragInfo (false);
        StartCoroutine (ScaleTime (0f, 1f, 0.5f, true));
        // ScaleTime sets slowTime to true before its first yield, so this line must run after
        // starting it for slowTime to end up false.
        slowTime = false;
    }

    /// <summary>
    /// Real time drives the ramp because Time.deltaTime shrinks with timeScale and stalls at 0. For
    /// example, with start 1, end 0 and time 0.5, the scale is 0.5 after 0.25 s.
    /// </summary>
    public IEnumerator ScaleTime (float start, float end, float time, bool value)
    { 
        float lastTime = Time.realtimeSinceStartup;
        float timer = 0.0f;
        slowTime = value;

        while (timer < time) 
        {
            Time.timeScale = Mathf.Lerp (start, end, timer / time);
            timer += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            yield return null;
        }

        // The loop exits before timer/time reaches 1, so this line sets the exact end value.
        Time.timeScale = end;

    }

    public IEnumerator ShowTap (float duration)
    {
        float lastTime = Time.realtimeSinceStartup;
        float timer = 0.0f;

        while (timer < duration) 
        {
            timer += Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            game.listenForInput = false;
            yield return null;
        }
        TapInfo (true);
        game.listenForInput = true;
    }

    public IEnumerator ShowDrag (bool value, float delay)
    {
        yield return new WaitForSeconds(delay);
        DragInfo (value);
        game.listenForInput = true;
    }

    public void TapInfo (bool value)
    {
        if (value == false)
        {
            tapInstruction.SetActive (false); 
        }
        else
        {
            dragInstruction.SetActive (false); 
            tapInstruction.SetActive (true);
        }

    }

    public void DragInfo (bool value)
    {
        if (value == false)
        {
            dragInstruction.SetActive (false); 
        }
        else
        {
            tapInstruction.SetActive (false); 
            dragInstruction.SetActive (true); 
        }
    }
}
