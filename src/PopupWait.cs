/*
 * Provides a loading indicator that cycles through a sprite list while shown, reachable through a
 * static instance that Awake registers. The popup hides itself in Awake, so it must start active
 * for the instance to be set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupWait : MonoBehaviour
{
    private Image image;

    public Sprite[] arrSprite;

    private bool isRotate;

    private float currentTime;

    private int spriteIndex;

    /// <summary>
    /// Seconds between frames, about 20 frames per second.
    /// </summary>
    private float changeCd = 0.05f;

    private static PopupWait instance;

    public static PopupWait getInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
        this.image = base.transform.Find("Image").GetComponent<Image>();
        base.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (this.isRotate && this.currentTime < Time.time - this.changeCd)
        {
            // Advances to the next sprite and wraps to index 0 after the last one.
            this.spriteIndex = ((this.spriteIndex != this.arrSprite.Length - 1) ? (this.spriteIndex + 1) : 0);
            this.image.sprite = this.arrSprite[this.spriteIndex];
            this.currentTime = Time.time;
        }
    }

    public void ShowWait()
    {
        base.gameObject.SetActive(true);
        this.isRotate = true;
        // Resetting the timer makes the first frame change happen one interval after showing.
        this.currentTime = Time.time;
    }

    public void HideWait()
    {
        base.gameObject.SetActive(false);
        this.isRotate = false;
    }
}
