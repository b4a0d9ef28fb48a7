/*
 * Fires pairs of shots while this object is on screen. Each round creates one shot 2 units to its
 * left that moves left and one 2 units to its right that moves right, both at the configured
 * speed. setConfig supplies the speed and the pause between rounds, and both are read again each
 * round. Leaving the view ends the loop after its current pause, and coming back starts it again.
 */
using System.Collections;
using UnityEngine;

public class BulletAI : MonoBehaviour {

    private GameObject bulletLeft;
    private GameObject bulletRight;
    private float speed;
    private float waitCd;
    private bool isEnable = true;
    void Start () {
        StartCoroutine(ShootBullet());        
    }

    void Update () {        
    }

    IEnumerator ShootBullet()
    {
        // Delaying the first round to the end of the first frame lets setConfig calls made in that
        // frame apply to it.
        yield return new WaitForEndOfFrame();        
        while (isEnable)
        {
            bulletLeft = GameObject.Instantiate(Resources.Load("Prefab/CubeObj/Type2/Obj0/prefabBullet") as GameObject);
            // Shots are parented here, so they move with this object as well as under their own
            // speed.
            bulletLeft.transform.SetParent(transform);
            bulletLeft.transform.localPosition = new Vector3(-2f, .75f, 0f);
            bulletLeft.GetComponent<Bullet>().setLeft(true);
            bulletLeft.GetComponent<Bullet>().SetSpeed(speed);

            bulletRight = GameObject.Instantiate(Resources.Load("Prefab/CubeObj/Type2/Obj0/prefabBullet") as GameObject);
            bulletRight.transform.SetParent(transform);
            bulletRight.transform.localPosition = new Vector3(2f, .75f, 0f);
            bulletRight.GetComponent<Bullet>().setLeft(false);
            bulletRight.GetComponent<Bullet>().SetSpeed(speed);

            yield return new WaitForSeconds(waitCd);
        }

        bulletLeft = null;
        bulletRight = null;
    }

    void OnBecameInvisible()
    {
        isEnable = false;
    }

    void OnBecameVisible()
    {
        // Start already shoots on the first show; only a loop that OnBecameInvisible ended is
        // started again.
        if (!isEnable)
        {
            isEnable = true;
            StartCoroutine(ShootBullet());
        }
    }

    public void setConfig(float speed, float waitCd)
    {
        this.speed = speed;
        this.waitCd = waitCd;
    }
}
