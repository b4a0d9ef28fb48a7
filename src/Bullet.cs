/*
 * Moves a shot horizontally at a set speed. When it hits an object tagged "character" or
 * "Monster", it freezes, its "obj" child is swapped for its "explode" child, and it is destroyed
 * half a second later, so the prefab needs both children.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    private float moveSpeed = 1f;
    private bool isLeft = true;
    private bool isCanMove = true;

    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update () {

        if (isCanMove)
        {
            // isLeft true moves toward -x and false toward +x; the default is left.
            if (isLeft)
            {
                transform.position += Vector3.left * moveSpeed * Time.deltaTime;
            }
            else
            {
                transform.position -= Vector3.left * moveSpeed * Time.deltaTime;
            }
        }
	}

    public void setLeft(bool isLeft)
    {
        this.isLeft = isLeft;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "character" || collision.gameObject.tag == "Monster")
        {
            isCanMove = false;
            gameObject.transform.Find("obj").gameObject.SetActive(false);
            // Turning off the collider stops further hits during the half-second explosion.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.transform.Find("explode").gameObject.SetActive(true);
            Destroy(gameObject, 0.5f);
        }
    }

    public void SetSpeed(float speed)
    {
        moveSpeed = speed;
    }
}
