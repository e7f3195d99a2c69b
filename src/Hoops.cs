/*
 * Keeps a hoop beside its parent and, if scrolling is on, sweeps it smoothly between two points on
 * either side. Any collider with a Woodpecker in its parents shrinks and removes the hoop.
 */
using UnityEngine;

public class Hoops : MonoBehaviour
{
    public float speed;
    public Vector3 pos;
    public bool scrollingTargets;
    public Vector3 pointA, pointB;
    public float _yOffset;
    public float xOffset;
    private GameManager _game;
    public bool boost;
    public ScriptableVariables.FloatVariable boostAmount;
    public ScriptableVariables.FloatVariable boostDuration;

    void Start()
    {
        pos = transform.parent.position;
        _game = GetComponentInParent<GameManager>();
    }

    void FixedUpdate()
    {
        // Recomputed every physics step so the endpoints follow the moving parent: 3 + xOffset to
        // either side, at z -4.
        pointA = new Vector3(transform.parent.position.x + 3f + xOffset, transform.parent.position.y + _yOffset, -4);
        pointB = new Vector3(transform.parent.position.x - 3f - xOffset, transform.parent.position.y + _yOffset, -4);

        pos = transform.parent.position;

        // PingPong of time*2/speed makes one full A-to-B-to-A cycle last speed seconds; with speed
        // 4, it reaches B at 2 seconds.
        if (scrollingTargets)
            transform.position = Vector3.Lerp(pointA, pointB, Mathf.SmoothStep(0, 1, Mathf.PingPong(Time.time / speed * 2, 1)));
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponentInParent<Woodpecker>())
        {
            DestroySelf();
        }
    }
    
    public void DestroySelf()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "isLocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInOutCirc));
        // Removed after 0.2 seconds, before the 0.5-second shrink finishes.
        Destroy(gameObject, 0.2f);
    }
}
