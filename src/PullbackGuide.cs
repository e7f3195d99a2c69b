/*
 * Draws the drag guide while GameManager is listening for input. A press places the start dot
 * under the pointer. Holding moves the end dot toward the pointer, within the player's maximum
 * drag distance, and stretches the line between the dots. Release hides everything through Hide.
 * The end dot's size and colour follow the magnitude of the player's _dragDirection, not this
 * guide's own pixel distance.
 */
using UnityEngine;

public class PullbackGuide : MonoBehaviour
{
    public Woodpecker player;
    public GameManager manager;

    Vector3 vectDist;
    public Vector3 startPos;
    public Vector3 endPos;
    Vector3 midPoint;
    Vector3 angle;
    float distance;

    public GameObject startDot;
    public GameObject endDot;
    public GameObject startDotLine;
    public GameObject endDotLine;

    public LineRenderer line;
    public Color startColour;
    public Color pullbackColour;

    public Transform imageLine;

    public bool firstTouch;
    public bool hitPlayer;

    RaycastHit hit;

    private void Update()
    {
        if (manager.listenForInput)
        {
            Vector3 mousePosition = Input.mousePosition;
            // With z on the near clip plane, ScreenToWorldPoint returns a point just in front of
            // the camera.
            mousePosition.z = Camera.main.nearClipPlane;

            if (Input.GetMouseButtonDown(0))
            {
                #region Hit check
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // A press on the Player collider hides the guide; a press that hits nothing leaves
                // the earlier visibility as it was.
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.tag == "Player")
                    {
                        line.enabled = false;
                        startDot.SetActive(false);
                        endDot.SetActive(false);
                    }
                    else
                    {
                        line.enabled = true;
                        startDot.SetActive(true);
                        endDot.SetActive(true);
                    }
                }
                #endregion

                endDot.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
                endDot.GetComponent<SpriteRenderer>().color = startColour;
                startPos = mousePosition;
                startDot.transform.position = Camera.main.ScreenToWorldPoint(startPos);
                firstTouch = true;
                // Both ends start at the start dot so no line from the last drag shows.
                line.SetPosition(0, startDotLine.transform.position);
                line.SetPosition(1, startDotLine.transform.position);
            }

            if (Input.GetMouseButton(0))
            {
                distance = (mousePosition - startPos).magnitude;
                endPos = mousePosition;

                // Distance is in screen pixels. Past the limit the end point is pulled back along
                // the same direction: start (100,100), pointer (400,500) and limit 200 give
                // (220,260).
                if (distance > player.maxDragDistance.Value)
                {
                    endPos = startPos + (mousePosition - startPos).normalized * player.maxDragDistance.Value;
                }

                endPos.z = 0.2f;
                endDot.transform.position = Camera.main.ScreenToWorldPoint(endPos);
                line.SetPosition(0, startDotLine.transform.position);
                line.SetPosition(1, endDotLine.transform.position);

                // InverseLerp clamps to 0..1, so between the min and max drag distances the dot
                // grows from 0.005 to 0.01 and shifts from startColour to pullbackColour.
                float normalisedScale = Mathf.Lerp(0.005f, 0.01f, Mathf.InverseLerp(player.minDragDistance.Value, player.maxDragDistance.Value, player._dragDirection.magnitude));
                endDot.GetComponent<SpriteRenderer>().color = Color.Lerp(startColour, pullbackColour, Mathf.InverseLerp(player.minDragDistance.Value, player.maxDragDistance.Value, player._dragDirection.magnitude));

                endDot.transform.localScale = new Vector3(normalisedScale, normalisedScale, normalisedScale);

                // Turns the two dots to point at each other.
                startDot.transform.up = (endDot.transform.position) - (startDot.transform.position);
                endDot.transform.up = (startDot.transform.position) - (endDot.transform.position);
            }

            if (Input.GetMouseButtonUp(0))
            {
                Hide();
            }
        }
    }

    public void Hide()
    {
        firstTouch = false;
        line.enabled = false;
        startDot.SetActive(false);
        endDot.SetActive(false);
    }
}
