/*
 * Moves a spawned projectile sideways each frame at a set speed until it leaves the play area or
 * hits an object tagged "character", and removes it in either case. SetSpeed is the setup call the
 * spawner makes right after creating it.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

    private float moveSpeed = 1f;
    private bool isRight;
    private bool isMove = true;
    
    void Start () {
	}

    public void SetState()
    {
        transform.localEulerAngles = new Vector3(0, 180, 0);
    }
	/// <summary>
	/// Moves by world position, so a parent's own motion adds to this one; an arrow at x = -6.1 or
	/// x = 6.1 is destroyed.
	/// </summary>
	void Update () {
        if (isMove)
        {
            if (isRight)
            {
                transform.position += Vector3.right * moveSpeed * Time.deltaTime;
            }
            else
            {
                transform.position += Vector3.left * moveSpeed * Time.deltaTime;
            }
        }
        if (Mathf.Abs(transform.position.x) > 6f)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "character")
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            transform.SetParent(collision.transform);
            isMove = false;
            Destroy(gameObject);
        }
    }

    public void SetSpeed(float speed,bool isRight)
    {
        moveSpeed = speed;
        this.isRight = isRight;
        SetState();
    }
}
