/*
 * Spawns projectiles from this object in a loop while it is on screen, choosing one of two prefabs
 * by direction and passing each its speed and direction. setConfig supplies speed, pause and
 * direction, and the loop reads them on every shot, so a later change applies from the next spawn.
 * Leaving the view ends the loop, and coming back starts a new one.
 */
using System.Collections;
using UnityEngine;
public class ArrowAI : MonoBehaviour {

    private GameObject prefabBanana;
    private GameObject prefabOrange;
    private GameObject arrow;
    private float speed;
    private float waitCd;
    private bool isRight;
    private bool isEnable = true;

	void Start () {
        prefabBanana = Resources.Load("Prefab/CubeObj/Type2/Obj0/Banana") as GameObject;
        prefabOrange = Resources.Load("Prefab/CubeObj/Type2/Obj0/Orange") as GameObject;
        StartCoroutine(ShootArrow());
	}

	void Update () {
	
	}

    IEnumerator ShootArrow()
    {
        // The first shot waits until the end of the first frame, so a setConfig call made during
        // that frame is already in effect.
        yield return new WaitForEndOfFrame();
        while (isEnable)
        {
            if (isRight)
            {
                arrow = GameObject.Instantiate(prefabBanana);
            }
            else
            {
                arrow = GameObject.Instantiate(prefabOrange);
            }            
            arrow.transform.SetParent(transform);            
            arrow.transform.localPosition = new Vector3(-2f, .75f, 0f);
            arrow.GetComponent<Arrow>().SetSpeed(speed, isRight);

            // Shots are 0.2 s plus waitCd apart; for example, waitCd = 1 gives one shot every 1.2
            // s.
            yield return new WaitForSeconds(.2f);
            yield return new WaitForSeconds(waitCd);
        }

        arrow = null;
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
            StartCoroutine(ShootArrow());
        }
    }

    public void setConfig(float speed, float waitCd, bool isRight)
    {
        this.speed = speed; this.waitCd = waitCd; this.isRight = isRight;
    }
}
