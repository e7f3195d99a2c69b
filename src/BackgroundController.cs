/*
 * Spawns pooled scenery every 10 seconds, chosen by how far the game says the player has
 * travelled. Each spawn picks a side at random, places the object 20 units above the camera
 * anchor, and enables the first inactive object from each pool whose distance band contains the
 * current distance.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public GameObject[] clouds;
    public GameObject[] midObject;
    public GameObject[] lowObject;
    public GameObject[] highObject;

    public GameObject[] birds;

    private Vector3 spawn;
    private Vector3 frontSpawn;
    public GameManager _game;

    private float timer = 0;

    void Start()
    {
        // SpawnObject runs straight after this and reads camAnchor, so a GameManager must exist
        // when Start runs.
        _game = FindObjectOfType<GameManager>();

        SpawnObject();
    }

    void Update()
    {
        timer += 1 * Time.deltaTime;
        if (timer > 10)
        {
            SpawnObject();
            timer = 0;
        }
    }

    public void SpawnClouds()
    {

    }

    public void SpawnObject()
    {
        int x;
        int xFront;
        float direction = Random.value;

        // Above 0.5 spawns on the right (x 200, birds at 30); otherwise on the left.
        if (direction > 0.5f)
        {
            x = 200;
            xFront = 30;
        }
        else
        {
            x = -200;
            xFront = -30;
        }
        int z = Random.Range(100, 300);

        spawn = new Vector3(x, _game.camAnchor.transform.position.y + 20f, z);
        frontSpawn = new Vector3(xFront, _game.camAnchor.transform.position.y + 20f, -12);

        // Bands overlap: at a distance of 1200, a bird and a mid object both spawn; between 1600
        // and 1900, nothing spawns.
        if (_game.furthestDistanceTravelled > 400 && _game.furthestDistanceTravelled < 1400)
        {
            for (int i = 0; i < birds.Length; i++)
            {
                // Takes the first inactive pool entry; if every bird is active, none spawns this
                // round.
                if (!birds[i].activeInHierarchy)
                {
                    // The position is set before activation, so any OnEnable on the object sees
                    // the new spot.
                    birds[i].transform.position = frontSpawn;
                    birds[i].SetActive(true);
                    break;
                }
            }
        }

        if (_game.furthestDistanceTravelled > 400 && _game.furthestDistanceTravelled < 1000)
        {
            for (int i = 0; i < lowObject.Length; i++)
            {
                if (!lowObject[i].activeInHierarchy)
                {
                    lowObject[i].transform.position = spawn;
                    lowObject[i].SetActive(true);
                    break;
                }
            }
        }

        if (_game.furthestDistanceTravelled > 1000 && _game.furthestDistanceTravelled < 1600)
        {
            for (int i = 0; i < midObject.Length; i++)
            {
                if (!midObject[i].activeInHierarchy)
                {
                    midObject[i].transform.position = spawn;
                    midObject[i].SetActive(true);
                    break;
                }
            }
        }

        if (_game.furthestDistanceTravelled > 1900)
        {
            for (int i = 0; i < highObject.Length; i++)
            {
                if (!highObject[i].activeInHierarchy)
                {
                    highObject[i].transform.position = spawn;
                    highObject[i].SetActive(true);
                    break;
                }
            }
        }
    }
}
