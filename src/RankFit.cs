/*
 * Sizes and places a title and a description for the screen shape: when width over height exceeds
 * 0.7 it uses smaller fonts placed lower, otherwise larger fonts placed higher.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankFit : MonoBehaviour
{
    private bool isPad = false;
    public Text textTitle;

    public Text textDesc;
    private void Awake()
    {
        // Casting width to float avoids integer division; 1536×2048 gives 0.75 and takes the first
        // layout, while 1080×1920 gives 0.5625 and takes the second.
        if ((float)Screen.width / Screen.height >0.7f)
        {
            isPad = true;
        }
        if (isPad)
        {
            textTitle.fontSize = 35;
            textDesc.fontSize = 25;
            textTitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 400);
            textDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 130);
        }
        else
        {
            textTitle.fontSize = 55;
            textDesc.fontSize = 45;
            textTitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 666);
            textDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 300);
        }
    }
}
