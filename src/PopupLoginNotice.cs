/*
 * A prompt that offers Facebook or Twitter login or a later dismissal. The login buttons call the
 * SDK directly and leave the prompt open; Later hides it. Show and hide animate the scale over
 * 0.15 seconds, and hiding deactivates the object only when the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupLoginNotice : PopupEvent {
    #region 属性
    Button btnFacebook;
    Button btnTwitter;
    Button btnLater;
    Text textLater;
    ArabicText textDesc;
    #endregion

    #region 接口
    void Awake() {
        btnFacebook = transform.Find("btnFacebook").GetComponent<Button>();
        btnTwitter = transform.Find("btnTwitter").GetComponent<Button>();
        btnLater = transform.Find("btnLater").GetComponent<Button>();
        btnFacebook.onClick.AddListener(new UnityEngine.Events.UnityAction(OnBtnFacebookClick));
        btnTwitter.onClick.AddListener(new UnityEngine.Events.UnityAction(OnBtnTwitterClick));
        btnLater.onClick.AddListener(new UnityEngine.Events.UnityAction(OnBtnLaterClick));
        textLater = btnLater.transform.Find("Text").GetComponent<Text>();
        textDesc = transform.Find("NoticeBG/Text").GetComponent<ArabicText>();
        InitLanguage();
    }
    public void ShowView() {
        // The scale is reset to zero so the prompt always pops in from nothing.
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        transform.DOScale(Vector3.one, 0.15f);
    }
    public override void HideView() {
        transform.DOScale(Vector3.zero, 0.15f).OnComplete(delegate {
            gameObject.SetActive(false);
        });
    }
    #endregion

    #region 方法
    /// <summary>
    /// The prompt stays open while the login runs. LoginSuccess hides it when the resulting
    /// platform is not "0".
    /// </summary>
    void OnBtnFacebookClick() {
        SoundController.GetSingleton().StartPlay("Sound/btnclick");
        SDK.CallFacebookLogin();
    }
    void OnBtnTwitterClick() {
        SoundController.GetSingleton().StartPlay("Sound/btnclick");
        SDK.CallTwitterLogin();
    }
    void OnBtnLaterClick() {
        SoundController.GetSingleton().StartPlay("Sound/btnclick");
        HideView();
    }
    void InitLanguage() {
        // ArabicText is enabled only for Arabic. Otherwise the plain Text on the same object
        // receives the string.
        textDesc.GetComponent<ArabicText>().enabled = ConfigData.language.isArabic;
        if (ConfigData.language.isArabic)
            textDesc.Text = ConfigData.language.wordDeleteApp;
        else
            textDesc.GetComponent<Text>().text = ConfigData.language.wordDeleteApp;
        textLater.text = ConfigData.language.wordLater;
    }
    #endregion
}
