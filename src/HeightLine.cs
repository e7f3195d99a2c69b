/*
 * Keeps a line aligned with the main camera horizontally, copying the camera's x each frame while
 * keeping its own y and z; DestroySelf removes the object.
 */
using UnityEngine;

public class HeightLine : MonoBehaviour {

	#region Private Fields

	private Camera cam;

	#endregion

	#region Public Fields

	public Color endColour;

	#endregion

	#region Built-in Methods

	void Start()
	{
		cam = Camera.main;
	}

	void Update()
	{
		transform.position = new Vector3 (cam.transform.position.x, transform.position.y, transform.position.z);
	}

	#endregion

	#region GUI Callbacks

	public void Shrink()
	{
	}

	public void DestroySelf()
	{
		Destroy (gameObject);
	}

	#endregion

}
