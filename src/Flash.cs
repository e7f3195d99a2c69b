/*
 * Plays a one-shot flash each time the object is enabled: it grows from zero to `scale` with an
 * overshoot ease while fading out over `speed` seconds.
 */
using UnityEngine;

public class Flash : MonoBehaviour
{
    public float speed = 0.45f;
    public float scale = 1.4f;
    public bool destroy;

    private SpriteRenderer _sprite;

    void Start()
    {
        transform.localScale = Vector3.zero;
        _sprite = GetComponent<SpriteRenderer>();
        // sharedMaterial is changed, so every renderer using this material turns white too.
        _sprite.sharedMaterial.color = Color.white;
    }

    void OnEnable()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", scale, "y", scale, "time", speed, "easetype", iTween.EaseType.easeOutBack, "oncompletetarget", gameObject, "oncomplete", "OnTweenComplete"));
        iTween.FadeTo(gameObject, 0, speed);
    }

    void OnTweenComplete()
    {
        iTween.Stop(gameObject);
        // Deactivates the object unless destroy is set, in which case it stays active.
        gameObject.SetActive(destroy);
        _sprite.sharedMaterial.color = Color.white;
        transform.localScale = Vector3.zero;
    }
}
