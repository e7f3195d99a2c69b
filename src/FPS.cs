/*
 * Keeps a smoothed frame time and writes it each frame as milliseconds and frames per second to
 * the text mesh and the fps string.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    public TextMesh lbl_fps;
    public string fps;

	private float _deltaTime;

	private static FPS _instance;
	public static FPS Instance {
		get {
			return _instance;
		}
	}

    private void Awake()
    {
        Destroy(this.gameObject);
    }

    private void Update ()
    {
		// Moves the average a tenth of the way toward each new frame time, so single spikes fade
		// over several frames.
		_deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
		float msec = _deltaTime * 1000.0f;
		float fpsf = 1.0f / _deltaTime;
		lbl_fps.text = fps = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fpsf);
	}
}
