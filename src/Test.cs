using System.Collections;
using UnityEngine;

public class Test : MonoBehaviour {

	
	void Start () {
        StartCoroutine(moveCamera());
	}

    int num = 0;
    private IEnumerator moveCamera()
    {
        while (true)
        {
            GameManager.GetSingleton().cameraCtrl.MoveToNewPos(num, 0.1f);
            num++;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
