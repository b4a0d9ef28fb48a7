/*
 * A sale announcement shown at most once per value of Global.GetTimeString(). The PlayerPrefs key
 * "GOOD_NEWS" stores the time string of the last display. The shop button closes this popup, opens
 * the shop and hides the main hall animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupGoodNews : PopupEvent {
    #region 属性
    Button btnClose;
    Button btnToShop;
    Text textClose;
    Text textToShop;
    ArabicText textOnSaleDesc;
    Text textOnSaleTime;
    #endregion

    #region 基类
    public PopupGoodNews() { }
    void Awake() {
        btnClose = transform.Find("btnClose").GetComponent<Button>();
        btnToShop = transform.Find("btnShop").GetComponent<Button>();
        textClose = btnClose.transform.Find("Text").GetComponent<Text>();
        textToShop = btnToShop.transform.Find("Text").GetComponent<Text>();
        textOnSaleDesc = transform.Find("TextDesc").GetComponent<ArabicText>();
        textOnSaleTime = transform.Find("TextTime").GetComponent<Text>();
        btnClose.onClick.AddListener(delegate {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            HideView();
        });
        btnToShop.onClick.AddListener(delegate {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            HideView();
            UIManagerMain.GetSingleton().popupShop.ShowShop(true);
            UIManagerMain.GetSingleton().mainHall.HideAnim();
        });
        InitLanguage();
    }
    public void ShowView(bool bForce = false) {
        // Forcing deletes the stored key, so the check below always lets the popup appear.
        if (bForce && PlayerPrefs.HasKey("GOOD_NEWS")) {
            PlayerPrefs.DeleteKey("GOOD_NEWS");
        }
        bool show = false;
        if (PlayerPrefs.HasKey("GOOD_NEWS")) {
            string timeStr = PlayerPrefs.GetString("GOOD_NEWS");
            // Here show becomes true when the popup was already displayed for the current time
            // string, which skips display. A second call with an unchanged time string therefore
            // does nothing.
            if (timeStr == Global.GetTimeString()) {
                show = true;
            }
        }
        if (!show) {
            // The scale is reset to zero so the popup always grows in from nothing.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            transform.DOScale(1f, 0.2f);
            // Records this display so that later calls with the same time string are skipped.
            PlayerPrefs.SetString("GOOD_NEWS", Global.GetTimeString());
        }
    }
    public override void HideView() {
        base.HideView();
        transform.DOScale(0f, 0.2f).OnComplete(delegate {
            gameObject.SetActive(false);
        });
    }
    #endregion

    #region 方法
    void InitLanguage() {
        textClose.text = ConfigData.language.commonCancelBtn1;
        textToShop.text = ConfigData.language.wordShop;
        // For Arabic, text goes through the ArabicText component's Text property. Otherwise that
        // component is disabled and the plain Text on the same object is written directly.
        if (ConfigData.language.isArabic) {
            textOnSaleDesc.enabled = true;
            textOnSaleDesc.Text = ConfigData.language.wordGoodNews;
        }
        else {
            textOnSaleDesc.enabled = false;
            textOnSaleDesc.GetComponent<Text>().text = ConfigData.language.wordGoodNews;
        }
        textOnSaleTime.text = ConfigData.language.wordOnSaleTime;
    }
    #endregion
}
