/*
 * Rolls this object back and forth between world x = -2 and x = 2, pausing waitCd seconds at each
 * end before turning around. It stops moving and turns off its collider when it touches an object
 * tagged "character".
 */
using System.Collections;
using UnityEngine;
public class Ball : MonoBehaviour
{
    float waitCd;
    bool moveRight = true;
    float moveSpeed = 1f;
    bool isCanMove = true;
    // Use this for initialization
    void Start()
    {
        // Starts at the parent's centre, 0.35 units above it.
        transform.localPosition = new Vector3(0, 0.35f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (isCanMove)
        {
            if (moveRight)
            {
                transform.position += Vector3.right * moveSpeed * Time.deltaTime;
                // The spin is tied to speed so the object looks like it is rolling: at speed 1 it
                // travels 1 unit and turns 90 degrees per second.
                transform.eulerAngles += Vector3.back * moveSpeed * 90f * Time.deltaTime;
                if (transform.position.x > 2f)
                {
                    // isCanMove stays false during the pause so the crossing is handled only once;
                    // sleep then flips the direction and sets it back to true.
                    isCanMove = false;
                    StartCoroutine(sleep());
                }
            }
            else
            {
                transform.position -= Vector3.right * moveSpeed* Time.deltaTime;
                transform.eulerAngles += Vector3.forward * moveSpeed * 90f * Time.deltaTime;
                if (transform.position.x < -2f)
                {
                    isCanMove = false;
                    StartCoroutine(sleep());
                }
            }
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "character")
        {
            isCanMove = false;
            GetComponent<BoxCollider>().enabled = false;
        }
    }
    IEnumerator sleep()
    {
        yield return new WaitForSeconds(waitCd);
        moveRight = !moveRight;
        isCanMove = true;
    }
    public void setConfig(float speed, float waitCd)
    {
        this.moveSpeed = speed; this.waitCd = waitCd;
    }
}
