/*
 * Shrinks this object to 75% on screens whose width-to-height ratio is above 0.7, such as 0.75 for
 * 3:4, and keeps full size otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareFit : MonoBehaviour
{
    private bool isPad = false;
    private void Awake()
    {
        ManagerDebug.Log("SHARE : "+(float)Screen.width / Screen.height);
        if ((float)Screen.width / Screen.height > 0.7f)
        {
            isPad = true;
        }
        if (isPad)
        {
            transform.localScale = Vector3.one * 0.75f;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
}
