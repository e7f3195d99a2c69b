using UnityEngine;

public class BackgroundObject : MonoBehaviour
{
    public enum MoveDir { MoveLeft, MoveRight };
    public bool rotate;
    public MoveDir moveDir;
    public float speed;

    private void OnEnable()
    {
        // Integer overload gives -25 to 24, and speed below gives 10 to 19.
        float randomRotation = Random.Range(-25, 25);

        speed = Random.Range(10, 20);

        if (rotate)
        {
            transform.eulerAngles = new Vector3(randomRotation, 0f, 0);
        }

        // Objects spawned left of x = 0 travel right, and a negative X scale flips them to face
        // that way; those on the right keep a positive one, however often the pool reuses them.
        if (transform.position.x < 0)
        {
            moveDir = MoveDir.MoveRight;
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            moveDir = MoveDir.MoveLeft;
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }

        // After 30 s the object is deactivated, which makes it available again to
        // BackgroundController's pool search.
        Invoke("TurnOff", 30f);
    }

    void Update()
    {
        if (moveDir == MoveDir.MoveRight)
        {
            transform.position += new Vector3(1, 0, 0) * speed * Time.deltaTime;
        }
        else
        {
            transform.position -= new Vector3(1, 0, 0) * speed * Time.deltaTime;
        }
    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }

    public void MoveToStart(Vector3 pos)
    {
        transform.position = pos;
    }
}
