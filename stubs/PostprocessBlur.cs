// Stand-in for the camera blur image effect: renders nothing; the game only turns it on and off.

using UnityEngine;

public class PostprocessBlur : MonoBehaviour
{
}
