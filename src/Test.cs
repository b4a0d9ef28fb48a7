/*
 * Every 0.2 seconds, without end, asks the camera controller to move to the next score with an
 * argument of 0.1, counting up from 0.
 */
using System.Collections;
using UnityEngine;

public class Test : MonoBehaviour {

	
	void Start () {
        StartCoroutine(moveCamera());
	}

    int score = 0;
    private IEnumerator moveCamera()
    {
        while (true)
        {
            GameManager.GetSingleton().cameraCtrl.MoveToNewPos(score, 0.1f);
            score++;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
