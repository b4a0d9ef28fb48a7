/*
 * A shared message dialog. The first instance to run Awake is stored in G_Common, and GetSingleton
 * returns that instance. ShowView sets the text, shows or hides the cancel button, positions the
 * confirm button, and stores the callback and whether the dialog may close. CallHandler runs the
 * stored callback and then hides the dialog only when closing is allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopupCommon : BasePopup {
    public static PopupCommon G_Common = null;
    public GameObject contentTF;
    public GameObject btn1;
    public GameObject btn2;
    public GameObject bg;
    public GameObject notice;

    Text textBtn1;
    Text textBtn2;

    Action call;
    /// <summary>
    /// Overwritten by every ShowView, where it defaults to true. When false, CallHandler leaves the
    /// dialog open.
    /// </summary>
    private bool couldClose = false;

    public static PopupCommon GetSingleton() {
        return G_Common;
    }

    void Awake() {
        // Later instances do not replace the first. They still load their own labels, but
        // GetSingleton keeps returning the first instance.
        if (G_Common == null)
            G_Common = this;
        textBtn1 = transform.Find("BtnSure/Text").GetComponent<Text>();
        textBtn2 = transform.Find("BtnCancel/Text").GetComponent<Text>();
    }

    public void ShowView(string content, bool showCancel = false, Action call = null, bool replace = false, bool couldClose = true, bool showNotice = false) {
        ManagerDebug.Log(" COMMON  " + content + "      " + gameObject.activeSelf + "    " + replace);
        bg.SetActive(true);
        this.couldClose = couldClose;
        base.ShowView();
        contentTF.GetComponent<Text>().text = content;
        btn2.SetActive(showCancel);
        // With cancel shown, confirm moves left to x = -130 to sit beside it. Alone, it is centred
        // at x = 0. Both cases keep y = -115.
        if (showCancel) {
            btn1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-130f, -115f);
        }
        else {
            btn1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -115f);
        }
        // Each ShowView overwrites the previous callback, so an earlier dialog's action is
        // dropped. A null callback makes confirm only close the dialog.
        this.call = call;
        ManagerDebug.Log("SHOW  NOTICE : " + showNotice);
        notice.SetActive(showNotice);
    }

    public void CallHandler() {
        if (call != null) {
            call();
        }
        // HideView plays the click sound itself, so the sound is played here only when the dialog
        // stays open.
        if (couldClose) {
            HideView();
        }
        else {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
        }
    }

    public override void HideView() {
        SoundController.GetSingleton().StartPlay("Sound/btnclick");
        base.HideView();
    }

    /// <summary>
    /// Not called from Awake, so the buttons keep their prefab text until this runs.
    /// </summary>
    public void SetBtnText() {
        textBtn1.text = ConfigData.language.commonSureBtn;
        textBtn2.text = ConfigData.language.commonCancelBtn;
    }
}
