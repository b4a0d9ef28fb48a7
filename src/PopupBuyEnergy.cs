/*
 * Sells energy for diamonds. Awake finds each button and label by a fixed child path, wires every
 * button to a click sound followed by its handler, and fills the labels once from
 * ConfigData.language. Both purchase handlers read the diamond balance from FileData.dicGame and
 * compare it with the price. On success they grant energy through GameManager's energyCtrl, report
 * the spent diamonds to mainHall as a negative change, and then close. ShowView and HideView
 * animate the scale over 0.2 seconds, and HideView deactivates the object only after its tween
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Offers two diamond purchases whose prices come from ConfigData.language. If the balance is too
/// low, a confirm dialog opens instead, and confirming it opens the shop while this popup stays
/// open.
/// </summary>
public class PopupBuyEnergy : PopupEvent {
    #region 属性
    Button btnClose;
    Button btnBuyEnergy;
    Button btnBuyEnergyUnLimit;
    Text textPriceBuyEnergy;
    Text textPriceBuyEnergyUnlimit;
    Text descTwoHours;
    Text textClose;
    #endregion

    #region 基类
    public PopupBuyEnergy() { }
    /// <summary>
    /// These paths must match the prefab hierarchy. If a child is missing, Find returns null and
    /// the chained GetComponent throws.
    /// </summary>
    void Awake() {
        btnClose = gameObject.transform.Find("Box/Button").GetComponent<Button>();
        btnBuyEnergy = gameObject.transform.Find("Box/Image1/Button").GetComponent<Button>();
        btnBuyEnergyUnLimit = gameObject.transform.Find("Box/Image2/Button").GetComponent<Button>();
        textPriceBuyEnergy = btnBuyEnergy.transform.Find("Text").GetComponent<Text>();
        textPriceBuyEnergyUnlimit = btnBuyEnergyUnLimit.transform.Find("Text").GetComponent<Text>();
        textClose = btnClose.transform.Find("Text").GetComponent<Text>();
        descTwoHours = gameObject.transform.Find("Box/Image2/Image/Desc").GetComponent<Text>();
        btnClose.onClick.AddListener(delegate {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            HideView();
        });
        btnBuyEnergy.onClick.AddListener(delegate {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            OnBuyEnergyClick();
        });
        btnBuyEnergyUnLimit.onClick.AddListener(delegate {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            OnBuyEnergyUnlimitClick();
        });
        // This is the only call to InitLanguage, so prices and labels reflect ConfigData.language
        // as it was when Awake ran.
        InitLanguage();
    }
    void OnBuyEnergyClick() {
        // The stored balance is an object that is converted through ToString and int.Parse, so a
        // non-integer value throws. The test is strictly less-than, so a balance of 50 against a
        // price of 50 still buys.
        if (int.Parse(FileData.dicGame[FileData.diamond].ToString()) < ConfigData.language.energyPrice) {
            // The cancel button is shown, and the callback runs only on confirm. The return leaves
            // this popup open behind the dialog.
            PopupCommon.GetSingleton().ShowView("\n" + ConfigData.language.buyNoEnoughText, true, delegate {
                UIManagerMain.GetSingleton().popupShop.ShowShop(true);
            });
            return;
        }
        GameManager.GetSingleton().energyCtrl.AddEnergy(ConfigData.language.buyEnergyCount);
        // The price is negated here, so a price of 30 is passed as -30. Energy has already been
        // added before the deduction is reported.
        UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(-ConfigData.language.energyPrice, 1);
        HideView();
    }

    void OnBuyEnergyUnlimitClick() {
        // 判断是否有足够的钻石
        if (int.Parse(FileData.dicGame[FileData.diamond].ToString()) < ConfigData.language.energyPriceUnlimit) {
            PopupCommon.GetSingleton().ShowView("\n" + ConfigData.language.buyNoEnoughText, true, delegate {
                UIManagerMain.GetSingleton().popupShop.ShowShop(true);
            });
            return;
        }
        // Energy is filled before the unlimited period starts, so the period begins at full
        // energy.
        GameManager.GetSingleton().energyCtrl.AddEnergyFull();
        GameManager.GetSingleton().energyCtrl.StartEnergyUnlimit();
        UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(-ConfigData.language.energyPriceUnlimit, 1);
        HideView();
    }

    /// <summary>
    /// The scale is not reset here. After a HideView it is 0, so the popup grows from 0 to 1; on
    /// the first show it tweens from the prefab's scale.
    /// </summary>
    public void ShowView() {
        gameObject.SetActive(true);
        gameObject.transform.DOScale(1f, 0.2f);
    }
    public override void HideView() {
        // The base class hides first. The object stays active during the 0.2 second shrink.
        base.HideView();
        gameObject.transform.DOScale(0f, 0.2f).OnComplete(delegate {
            gameObject.SetActive(false);
        });
    }
    #endregion

    #region 方法
    void InitLanguage() {
        textPriceBuyEnergy.text = ConfigData.language.energyPrice.ToString();
        textPriceBuyEnergyUnlimit.text = ConfigData.language.energyPriceUnlimit.ToString();
        descTwoHours.text = ConfigData.language.wordTwoHours;
        textClose.text = ConfigData.language.commonCancelBtn1;
    }
    #endregion
}
