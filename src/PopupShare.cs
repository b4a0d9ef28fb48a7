/*
 * Game-over popup that shows the run's score and a sprite, and offers share, home, revive for
 * diamonds and revive by watching an ad. SetView fills in the screen and decides which revive
 * buttons appear. It must run before ShowView, because ShowView's scale-in callback reads the
 * canAdsRevive flag that SetView sets. The ad limit and ad mode are static, so SetAdsAbout changes
 * them for every instance. Home shrinks the popup and reloads the "main" scene. A diamond revive
 * spends the price and starts a three-count before the game retries, while too few diamonds opens
 * the shop instead.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PopupShare : MonoBehaviour
{
    public Image image;
    public Text score;//得分
    public Button btnShare;
    public Button btnHome;
    public Button btnRevive;
    /// <summary>
    /// 看视频复活
    /// </summary>
    public Button btnReviveAds;
    public Text revivePrice;

    private Text textRevive;
    private Text textReviveByAds;
    //看广告复活最大次数
    private static int MAX_ADS_REVIVE = 15;
    //加载广告类型
    private static int adsType = 1;
    //是否看广告复活了
    private bool canAdsRevive = false;

    private void Awake()
    {
        image = transform.Find("Root/Mask/Image").GetComponent<Image>();
        score = transform.Find("Root/Score/Text").GetComponent<Text>();

        btnShare = transform.Find("Root/Content/share/btnShare").GetComponent<Button>();
        btnHome = transform.Find("Root/Content/share/btnHome").GetComponent<Button>();
        btnRevive = transform.Find("Root/Content/btnRevive").GetComponent<Button>();
        btnReviveAds = transform.Find("Root/Content/btnReviveAds").GetComponent<Button>();
        revivePrice = btnRevive.transform.Find("price").GetComponent<Text>();

        textRevive = btnRevive.transform.Find("Text").GetComponent<Text>();
        textReviveByAds = btnReviveAds.transform.Find("Text").GetComponent<Text>();
        btnShare.onClick.AddListener(() => { SoundController.GetSingleton().StartPlay("Sound/btnclick"); OnShareClick(); });
        btnHome.onClick.AddListener(() => { SoundController.GetSingleton().StartPlay("Sound/btnclick"); OnHomeClick(); });
        btnRevive.onClick.AddListener(() => { SoundController.GetSingleton().StartPlay("Sound/btnclick"); OnReviveClick(); });
        // Routes to the PopupShare held by UIManagerMain rather than calling this instance
        // directly.
        btnReviveAds.onClick.AddListener(() => { SoundController.GetSingleton().StartPlay("Sound/btnclick"); UIManagerMain.GetSingleton().popupShare.OnAdsReviveClick(); });

        InitLanguage();
    }

    public void SetAdsAbout(int _adsType, int _maxReviveTime)
    {
        adsType = _adsType;
        MAX_ADS_REVIVE = _maxReviveTime;
    }

    public void SetView(Sprite sprite, bool canRevive, int revivePrice)
    {
        image.sprite = sprite;
        score.text = GameManager.GetSingleton().game.nowScore.ToString();
        transform.localScale = Vector3.one;
        btnRevive.gameObject.SetActive(canRevive);
        // Shown with a leading minus, so a price of 10 reads "-10".
        this.revivePrice.text = "-" + revivePrice;
        int adsCount = FileData.GetAdsRevive();
        // With a limit of 15, a stored count of 14 still allows an ad revive and a count of 15
        // does not.
        canAdsRevive = (adsCount < MAX_ADS_REVIVE);
        // The ad button needs both the game's CanAdsRevive and a stored count below the limit.
        btnReviveAds.gameObject.SetActive(GameManager.GetSingleton().game.CanAdsRevive() && canAdsRevive);
        // A run scoring 5 or more also opens the SDK dialog.
        if (GameManager.GetSingleton().game.GetScore() >= 5)
        {
            SDK.ShowMbcDialog();
        }
        ManagerDebug.Log("用户调查 : " +GameManager.GetSingleton().game.GetScore());
    }

    public void ShowView()
    {
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        transform.DOScale(Vector3.one, 0.3f).OnComplete(() => {
            // Runs only after the 0.3 s tween completes, and only when the ad mode is 1,
            // game.haveNotReviveByAds() is true and the limit has not been reached.
            if (adsType == 1 && GameManager.GetSingleton().game.haveNotReviveByAds() && canAdsRevive)
            {
                SDK.CallAdsRevive();
            }
        } );
    }

    public void HideView()
    {
        transform.DOScale(Vector3.zero, 0.2f).OnComplete(
            () => {
                gameObject.SetActive(false);
                // The "main" scene is loaded only after the shrink tween finishes and the popup is
                // deactivated.
                SceneManager.LoadScene("main");
            });
    }

    private void OnShareClick()
    {
        SDK.CallShare(Global.sharePath);
    }

    void OnHomeClick()
    {
        SDK.OnPageEnd(FileData.GetSelectTheme());
        ManagerDebug.Log("结束时候的数据  ：" + MiniJSONSelf.Json.Serialize(FileData.dicGame));
         HideView();
    }

    void OnReviveClick()
    {
        // The result is the price minus the diamonds held, so zero or less means there are enough;
        // a price of 10 with 12 diamonds gives -2 and the revive goes ahead.
        int result = GameManager.GetSingleton().game.RevivePrice() - FileData.GetDiamond();
        if (result <= 0)
        {
            // The price is read again here, before reviveIndex is incremented, so the deduction
            // uses the current price as a negative amount.
            UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(-GameManager.GetSingleton().game.RevivePrice(), 2);
            GameManager.GetSingleton().game.reviveIndex++;
            ToRevive();
        }
        else
        {
            //跳出商店界面
            UIManagerMain.GetSingleton().popupShop.ShowShop(false);
        }
    }

    public void OnAdsReviveClick()
    {
        SDK.CallAdsRevive();
    }

    public void ToRevive()
    {
        //加载过场动画 然后复活
        gameObject.SetActive(false);
        // The character is repositioned at once, but RetryGame and the score display run only when
        // the three-count callback fires.
        GameManager.GetSingleton().iCharacterCtrl.SetCharacterRightPosition();
        UIManagerMain.GetSingleton().popupCount.ShowView(3, () => {
            GameManager.GetSingleton().game.RetryGame();
            UIManagerMain.GetSingleton().mainHall.ShowGameScore();
        });
        // Theme 0 moves the camera according to the current score in castle mode; any other theme
        // moves it by one cube.
        if (FileData.GetSelectTheme()!=0)
        {
            GameManager.GetSingleton().cameraCtrl.MoveToNewPosByCubeCount(1);
        }
        else
        {
            GameManager.GetSingleton().cameraCtrl.MoveToNewPosCastleMode(GameManager.GetSingleton().game.nowScore, 1);
        }
    }

    private void InitLanguage()
    {
        textRevive.text = ConfigData.language.wordBtnRevive;
        textReviveByAds.text = ConfigData.language.wordBtnReviveAds;
    }
}
