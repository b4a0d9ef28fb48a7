/*
 * Shows a sale popup only while Global.isOnSale is set, and at most once per value of
 * Global.GetTimeString(). The last value shown is remembered in the ON_SALE PlayerPrefs key. A
 * forced call deletes the stored value first, so the popup opens again. The shop button closes
 * this popup, opens the shop and hides the main hall animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class PopupOnSale : PopupEvent
{
    private Button btnClose;
    private Button btnToShop;

    private Text textClose;
    private Text textToShop;
    private Text textOnSaleDesc;
    private Text textOnSaleTime;
       

    void Awake()
    {
        btnClose = transform.Find("btnClose").GetComponent<Button>();
        btnToShop = transform.Find("btnShop").GetComponent<Button>();
         
        textClose = btnClose.transform.Find("Text").GetComponent<Text>();
        textToShop = btnToShop.transform.Find("Text").GetComponent<Text>();
        textOnSaleDesc = transform.Find("TextDesc").GetComponent<Text>();
        textOnSaleTime = transform.Find("TextTime").GetComponent<Text>();
              

        btnClose.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            HideView();
        });

        btnToShop.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            HideView();
            UIManagerMain.GetSingleton().popupShop.ShowShop(true);
            UIManagerMain.GetSingleton().mainHall.HideAnim(null);
        });



        InitLanguage();
    }

    public void ShowView(bool bForce = false)
    {
        // Nothing is shown while no sale is running, even when forced.
        if (!Global.isOnSale)
        {
            return;
        }

        if (bForce && PlayerPrefs.HasKey("ON_SALE"))
        {
            PlayerPrefs.DeleteKey("ON_SALE");
        }

        bool bShow = false;
        // bShow becomes true when the stored string equals the current time string, and in that
        // case the popup stays closed; only the false case opens it.
        if (PlayerPrefs.HasKey("ON_SALE"))
        {
            string data = PlayerPrefs.GetString("ON_SALE");
            if (data == Global.GetTimeString())
            {
                bShow = true;
            }
        }

        if (!bShow)
        {
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);

            transform.DOScale(1, 0.2f);

            // Stores the time string, so later calls with the same value skip the popup.
            PlayerPrefs.SetString("ON_SALE", Global.GetTimeString());
        }

      
    }

    public override void HideView()
    {
        // The base hide runs first, then the scale tween; the object is deactivated when the tween
        // ends.
        base.HideView();

        transform.DOScale(0, 0.2f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
    private void InitLanguage()
    {
        textClose.text = ConfigData.language.commonCancelBtn1;
        textToShop.text = ConfigData.language.wordShop;
        textOnSaleDesc.text = ConfigData.language.wordOnSaleDesc;
        textOnSaleTime.text = ConfigData.language.wordOnSaleTime;
    }
}
