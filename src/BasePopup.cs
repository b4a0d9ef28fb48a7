/*
 * Animates a popup in and out with DOTween. ShowView grows it from half size and fades it in, then
 * passes the stored Hashtable to the bound callback, if there is one. HideView reverses this and
 * deactivates the object. BandingAlpha must run first, because both views use the CanvasGroup that
 * it adds.
 */
using UnityEngine;
using DG.Tweening;


public class BasePopup : MonoBehaviour
{
    private CanvasGroup group;
    private System.Collections.Hashtable data;

    private Callback callback;

    public void BandingAlpha(GameObject alphaObj = null)
    {
        group = gameObject.AddComponent<CanvasGroup>();
    }

    public void BandingCallback(Callback callback)
    {
        this.callback = callback;
    }
    public void SetData(System.Collections.Hashtable data)
    {
        this.data = data;
    }
    public virtual void ShowView()
    {
        gameObject.SetActive(true);
        transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        group.alpha = 0;
        group.interactable = true;

        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(delegate ()
        {
            if (callback != null)
            {
                callback(data);
            }
        });
        group.DOFade(1f, 0.3f);
    }
    public virtual void HideView()
    {
        // Unity's overloaded null check skips the tweens when this component has already been
        // destroyed.
        if (this != null)
        {
            group.interactable = false;
            transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.3f).SetEase(Ease.InBack);
            group.DOFade(0, 0.3f).OnComplete(delegate ()
            {
                gameObject.SetActive(false);
            });
        }
    }

    public delegate void Callback(System.Collections.Hashtable data);
}
