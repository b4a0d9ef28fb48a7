/*
 * Shows the unlock requirement for one character and, for purchasable characters, lets the player
 * buy it with diamonds. ShowView stores the character config and index, then chooses text and
 * buttons by unlockType. Types 0–5 show progress toward a goal with only an OK button. Type 6
 * shows a price with Buy and Cancel buttons. The Buy button hands the stored config and index to
 * ToBuyRole, which either spends diamonds and records the role or opens the shop. Every button,
 * including the dimmed background, plays a click sound and closes the popup.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupUnlock : MonoBehaviour
{
    private Image bg;
    private Transform view;
    private Image imageCharacter;
    private Text textTip;

    private Text textCount;
    private Button btnSure;
    private Button btnBuy;
    private Button btnCancel;

    private Text textBtnSure;
    private Text textBtnBuy;
    private Text textBtnCancel;

    /// <summary>
    /// The character config and index are set by ShowView and read back by the Buy button's
    /// handler.
    /// </summary>
    private Character config;

    private int index;

    public void Awake()
    {
        this.bg = base.transform.Find("Bg").GetComponent<Image>();
        this.view = base.transform.Find("View");
        this.imageCharacter = base.transform.Find("View/ImageCharacter").GetComponent<Image>();
        this.textTip = base.transform.Find("View/TextTip").GetComponent<Text>();
        this.textCount = base.transform.Find("View/TextCount").GetComponent<Text>();
        this.btnSure = base.transform.Find("View/BtnSure").GetComponent<Button>();
        this.btnBuy = base.transform.Find("View/BtnBuy").GetComponent<Button>();
        this.btnCancel = base.transform.Find("View/BtnCancel").GetComponent<Button>();
        this.textBtnSure = base.transform.Find("View/BtnSure/Text").GetComponent<Text>();
        this.textBtnBuy = base.transform.Find("View/BtnBuy/Text").GetComponent<Text>();
        this.textBtnCancel = base.transform.Find("View/BtnCancel/Text").GetComponent<Text>();
        this.textBtnSure.text = ConfigData.language.unlockOkBtn;
        this.textBtnBuy.text = ConfigData.language.unlockBuyBtn;
        this.textBtnCancel.text = ConfigData.language.unlockCancelBtn;
        // The background carries a Button, so tapping outside the view closes the popup.
        this.bg.GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            this.HideView();
        });
        this.btnSure.onClick.AddListener(delegate
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            this.HideView();
        });
        this.btnBuy.onClick.AddListener(delegate
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            // The purchase or the shop redirect happens first, and the popup then closes whichever
            // way it went.
            this.ToBuyRole(this.config, this.index);
            this.HideView();
        });
        this.btnCancel.onClick.AddListener(delegate
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            this.HideView();
        });
    }

    /// <summary>
    /// 给玩家解锁
    /// </summary>
    public void ToBuyRole(Character config, int index)
    {
        this.config = config;
        this.index = index;

        // The purchase succeeds only when diamonds are at least unlockNum. For example, 120
        // diamonds and a price of 100 succeeds, leaving 20 after the -100 change. With 80 diamonds
        // the shop opens instead and nothing is deducted.
        if (FileData.GetDiamond() >= config.unlockNum)
        {
            UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(-config.unlockNum, 3);
            // The role is recorded by its index as a string, and the theme popup is then rebuilt
            // so it reflects the new ownership.
            FileData.SetRoleList(index.ToString());
            UIManagerMain.GetSingleton().popupTheme.InitView();
        }
        else
        {
            UIManagerMain.GetSingleton().popupShop.ShowShop(true);
        }
    }

    public void ShowView(Character config, int index)
    {
        this.config = config;
        this.index = index;

        base.gameObject.SetActive(true);
        this.imageCharacter.sprite = Resources.Load<Sprite>("UI/Character/Character" + config.clientId);
        // Values outside 0–6 match no case, leaving the tip, counter and button visibility as the
        // previous call left them.
        switch (config.unlockType)
        {
            case 0:
                this.textCount.gameObject.SetActive(true);
                this.textTip.text = ConfigData.language.unlockText0;
                this.textTip.text = this.textTip.text.Replace("<unlockNum>", config.unlockNum.ToString());
                // The counter shows current progress over the target. With jumpCount 12 and
                // unlockNum 50 it reads "12/50".
                this.textCount.text = PlayerPrefs.GetInt("jumpCount") + "/" + config.unlockNum;
                this.btnSure.gameObject.SetActive(true);
                this.btnBuy.gameObject.SetActive(false);
                this.btnCancel.gameObject.SetActive(false);
                break;
            case 1:
                this.textCount.gameObject.SetActive(true);
                this.textTip.text = ConfigData.language.unlockText1;
                this.textTip.text = this.textTip.text.Replace("<unlockNum>", config.unlockNum.ToString());
                // Unlike the other progress cases, type 1 reads the current mile score from
                // ConfigData.normalMode rather than directly from PlayerPrefs.
                this.textCount.text = ConfigData.normalMode.mileScore + "/" + config.unlockNum;
                this.btnSure.gameObject.SetActive(true);
                this.btnBuy.gameObject.SetActive(false);
                this.btnCancel.gameObject.SetActive(false);
                break;
            case 2:
                this.textCount.gameObject.SetActive(true);
                this.textTip.text = ConfigData.language.unlockText2;
                this.textTip.text = this.textTip.text.Replace("<unlockNum>", config.unlockNum.ToString());
                this.textCount.text = PlayerPrefs.GetInt("scoreCount") + "/" + config.unlockNum;
                this.btnSure.gameObject.SetActive(true);
                this.btnBuy.gameObject.SetActive(false);
                this.btnCancel.gameObject.SetActive(false);
                break;
            case 3:
                this.textCount.gameObject.SetActive(true);
                this.textTip.text = ConfigData.language.unlockText3;
                this.textTip.text = this.textTip.text.Replace("<unlockNum>", config.unlockNum.ToString());
                this.textCount.text = PlayerPrefs.GetInt("perfectCount") + "/" + config.unlockNum;
                this.btnSure.gameObject.SetActive(true);
                this.btnBuy.gameObject.SetActive(false);
                this.btnCancel.gameObject.SetActive(false);
                break;
            case 4:
                this.textCount.gameObject.SetActive(true);
                this.textTip.text = ConfigData.language.unlockText4;
                this.textTip.text = this.textTip.text.Replace("<unlockNum>", config.unlockNum.ToString());
                this.textCount.text = PlayerPrefs.GetInt("perfectJumpCount") + "/" + config.unlockNum;
                this.btnSure.gameObject.SetActive(true);
                this.btnBuy.gameObject.SetActive(false);
                this.btnCancel.gameObject.SetActive(false);
                break;
            case 5:
                this.textCount.gameObject.SetActive(true);
                this.textTip.text = ConfigData.language.unlockText5;
                string gameTypeStr = string.Empty;
                // Looks up the display name of the toll-gate mode whose modeType equals the
                // character's gameType. If none matches, <gameType> is replaced with an empty
                // string.
                for (int i = 0; i < ConfigData.tollGateModes.Length; i++)
                {
                    if (ConfigData.tollGateModes[i].modeType == config.gameType)
                    {
                        gameTypeStr = ConfigData.tollGateModes[i].name;
                        break;
                    }
                }
                this.textTip.text = this.textTip.text.Replace("<gameType>", gameTypeStr);
                this.textTip.text = this.textTip.text.Replace("<unlockNum>", config.unlockNum.ToString());
                this.btnSure.gameObject.SetActive(true);
                this.btnBuy.gameObject.SetActive(false);
                this.btnCancel.gameObject.SetActive(false);
                break;
            case 6:
                this.textCount.gameObject.SetActive(false);
                this.textTip.text = ConfigData.language.unlockText6;
                // This template marks the price with the literal "00" rather than <unlockNum>.
                // Replace changes every "00" occurrence in the text.
                this.textTip.text = this.textTip.text.Replace("00", config.unlockNum.ToString());

                // Type 6 is the only case offering Buy and Cancel instead of OK.
                this.btnSure.gameObject.SetActive(false);
                this.btnBuy.gameObject.SetActive(true);
                this.btnCancel.gameObject.SetActive(true);
                break;
        }
        // The view pops in from zero scale over 0.2s while the backdrop fades from transparent
        // black to 30% opacity over 0.3s.
        this.view.localScale = Vector3.zero;
        this.bg.color = new Color(0f, 0f, 0f, 0f);
        this.bg.DOFade(0.3f, 0.3f);
        this.view.DOScale(Vector3.one, 0.2f);
    }

    public void HideView()
    {
        this.bg.DOFade(0f, 0.3f);
        this.view.DOScale(Vector3.zero, 0.15f).OnComplete(delegate
        {
            // Deactivation waits for the 0.15s shrink, so it happens before the 0.3s backdrop fade
            // has run its full length.
            base.gameObject.SetActive(false);
        });
    }
}
