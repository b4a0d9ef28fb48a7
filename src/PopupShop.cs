/*
 * Diamond shop panel. Awake builds one button for each pack listed in ShopCtrl, and tapping a
 * button asks the SDK to pay for the pack whose id is the button's name. ShowShop refreshes the
 * discount badges and the diamond count, then slides the title down and scales the list in.
 * HideView plays the reverse and then deactivates the panel. The hideToShowMainUI flag passed to
 * ShowShop decides whether closing replays the main hall animation, and UpdateDiamond rewrites the
 * shown balance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupShop : PopupEvent
{

    /// <summary>
    /// Screen height divided by the height of a 9:16 screen of the same width; for example,
    /// 1080×2340 gives 2340 / (120×16) = 1.21875.
    /// </summary>
    private float screenHeightScale;
    public Transform title;
    public Transform image;
    public Transform viewScroll;
    public Transform content;
    public Button btnClose;
    public Text textGold;

    private GameObject onSale;
    private Text textSale;
    private Text textDesc;

    /// <summary>
    /// Set on each ShowShop call and read only once the hide tween completes.
    /// </summary>
    private bool hideToShowMainUI = true;//隐藏后是否开启主界面动画

    private void Awake()
    {
        float screenWidthScale = Screen.width / 9f;
        screenHeightScale = (Screen.height) / (screenWidthScale * 16);

        title = transform.Find("Title");
        btnClose = transform.Find("Title/BtnBack").GetComponent<Button>();
        btnClose.onClick.AddListener(() => { SoundController.GetSingleton().StartPlay("Sound/btnclick"); HideView(); });

        image = transform.Find("Image");
        // The image and list start at zero scale so that ShowShop can grow them.
        image.transform.localScale = Vector3.zero;
        viewScroll = transform.Find("scrollView");
        viewScroll.localScale = Vector3.zero;
        content = viewScroll.Find("Viewport/Content");

        textGold = transform.Find("Title/TextDiamond").GetComponent<Text>();
        textDesc = transform.Find("Desc").GetComponent<Text>();

        ClearContent();
        // Existing placeholder children are destroyed before the packs are loaded and their
        // buttons added.
        ShopCtrl.InitShop();

        for (int i = 0; i < ShopCtrl.listDiamond.Count; i++)
        {
            Button btn = Instantiate(Resources.Load("Component/ItemDiamond") as GameObject).GetComponent<Button>();
            btn.transform.SetParent(content);
            btn.transform.localScale = Vector3.one;
            // The button name carries the pack id, and OnDiamondClick passes it to SDK.CallPay, so
            // renaming the button changes the purchase.
            btn.gameObject.name = ShopCtrl.listDiamond[i].id;
            btn.onClick.AddListener(() => { OnDiamondClick(btn.gameObject); });
            // Pack sprites are numbered from 1, so the first pack uses "UI/diamond1".
            btn.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/diamond" + (i + 1));
            btn.transform.Find("labelPrice").GetComponent<Text>().text = ShopCtrl.listDiamond[i].price;
            btn.transform.Find("spriteNum/Text").GetComponent<Text>().text = " " + ShopCtrl.listDiamond[i].count;
        }
        ManagerDebug.Log(content.childCount + "   **    " + (content.childCount + 1) / 2 + "   **     " + (((content.childCount + 1) / 2) * 300));
        // Rows of two: 5 packs give 3 rows, height 3*300 + 2*30 + 50 = 1010.
        // Counted from the packs: placeholder children are destroyed only at the end of the frame.
        int jj = (ShopCtrl.listDiamond.Count + 1) / 2;
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(750, jj * 300 + (jj - 1) * 30 + 50);

        InitLanguage();
    }

    public void ClearContent()
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink during the
        // loop and every child is visited.
        for (int i = 0; i < content.childCount; i++)
        {
            Destroy(content.GetChild(i).gameObject);
        }
    }

    public void ShowShop(bool hideToShowMainUI = true)
    {
        this.hideToShowMainUI = hideToShowMainUI;
        // Child i is matched to Global.onSale[i], so that array needs an entry for each shop
        // button, in the same order.
        for (int i = 0; i < content.childCount; i++)
        {
            onSale = content.GetChild(i).transform.Find("OnSale").gameObject;
            textSale = onSale.transform.GetChild(0).GetComponent<Text>();
            ManagerDebug.Log(" 说好的折扣呢 :  "+ Global.isOnSale +"   "+ Global.onSale);
            // A value of 100 hides the badge and any other value shows it. The badge text is
            // rewritten only when Global.isOnSale is true; for example, 20 reads "-20%".
            onSale.SetActive(Global.onSale[i]!=100);
            if (Global.isOnSale)
            {
                textSale.text = "-" + Global.onSale[i].ToString() + "%";
            }            
        }

        gameObject.SetActive(true);
        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
        // The title starts 60 units up and moves to half the scaled 1334-unit height minus 60; at
        // a scale of 1.21875 that is 1334×1.21875/2−60 ≈ 752.9.
        title.DOLocalMoveY((1334 * screenHeightScale) / 2 - 60, 0.2f);

        textGold.text = FileData.GetDiamond().ToString();

        image.DOScale(Vector3.one, 0.15f);
        viewScroll.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).OnComplete(()=> { });
    }

    public override void HideView()
    {
        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -60);
        // The reverse of ShowShop: the title ends 60 above half the scaled height while the image
        // and list shrink.
        title.DOLocalMoveY((1334 * screenHeightScale) / 2 + 60, 0.15f);
        image.DOScale(Vector3.zero, 0.15f);
        viewScroll.DOScale(Vector3.zero, 0.15f).OnComplete(
            () =>
            {
                gameObject.SetActive(false);
                // The main hall animation replays only when ShowShop was called with true, which
                // is the default.
                if(hideToShowMainUI)
                {
                    UIManagerMain.GetSingleton().mainHall.InitAnim();
                }                
            });
    }

    private void OnDiamondClick(GameObject target)
    {
        SoundController.GetSingleton().StartPlay("Sound/btnclick");
        ManagerDebug.Log(target.name);
        SDK.CallPay(target.name);
    }

    public void UpdateDiamond(int num)
    {
        textGold.text = num.ToString();
    }

    private void InitLanguage()
    {
        textDesc.text = ConfigData.language.wordShop;
    }
}
