/*
 * Shows a floating "+N" score label: Awake hides the child TextAdd at zero scale, ShowAdd pops it
 * to full size and slides it, and the object destroys itself half a second after the slide ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AddScore : MonoBehaviour {
    private Text textAdd;

    void Awake () {
        textAdd = transform.Find("TextAdd").GetComponent<Text>();
        textAdd.transform.localScale = Vector3.zero;
    }

    public void ShowAdd (int addScore) {
        textAdd.text = "+" + addScore;
        textAdd.transform.DOScale(Vector3.one, 0.15f);
        textAdd.transform.DOLocalMove(new Vector3(100, 50, 0), 0.2f).OnComplete(() => {
            Invoke("DestroySelf", 0.5f);
        });
    }

    private void DestroySelf () {
        Destroy(gameObject);
    }
}
