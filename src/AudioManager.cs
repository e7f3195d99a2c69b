/*
 * Plays a clip on a given AudioSource, either with an explicit loop setting or leaving the
 * source's loop flag as it already is.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public void PlayAudio(AudioSource _source, AudioClip _clip, bool looped)
    {
        _source.clip = _clip;
        _source.loop = looped;
        _source.Play();
    }

    /// <summary>
    /// Does not touch loop, so a source left looping by PlayAudio keeps looping.
    /// </summary>
    public void PlayAudioOnce(AudioSource _source, AudioClip _clip)
    {
        _source.clip = _clip;
        _source.Play();
    }
}
