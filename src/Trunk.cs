/*
 * On start, enables or disables each branch independently, each above 0.5 on Random.value, so
 * about half show.
 */
using UnityEngine;

public class Trunk : MonoBehaviour
{
    public GameObject[] Branches;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < Branches.Length; i++)
        {
            float chance = Random.value;

            if (chance > 0.5f)
                Branches[i].gameObject.SetActive(true);
            else
                Branches[i].gameObject.SetActive(false);
        }
    }
}
