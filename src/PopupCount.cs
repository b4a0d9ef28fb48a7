/*
 * A countdown overlay. ShowView stores the seconds and a callback, activates the object, and
 * starts a coroutine. The coroutine shows each number down to 0 with a one-second scale-in, then
 * runs the callback and hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DG.Tweening;

public class PopupCount : MonoBehaviour {
    Text textCount;

    private int time;
    private Action action;

    void Awake() {
        textCount = transform.Find("textCount").GetComponent<Text>();
    }

    public void ShowView(int time, Action action) {
        this.time = time;
        this.action = action;
        gameObject.SetActive(true);
        this.StartCoroutine(count());
    }

    public void HideView() {
        gameObject.SetActive(false);
    }
    IEnumerator count() {
        // For time = 3 it shows 3, 2, 1 and 0, so the action fires after about four seconds. A
        // negative time skips the loop: the action never runs and the overlay stays visible.
        for (int i = this.time; i >= 0; i--) {
            textCount.text = i.ToString();
            textCount.transform.localScale = Vector3.zero;
            textCount.transform.DOScale(Vector3.one, 1f);
            yield return new WaitForSeconds(1);
            if (i == 0) {
                // The action runs before the overlay hides. A null action throws here.
                action();
                HideView();
            }
        }
    }
}
