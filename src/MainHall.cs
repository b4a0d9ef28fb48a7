/*
 * Drives the main hall screen. Awake looks up every widget by its hierarchy path and wires its
 * click handler, and Start sets the initial visibility, red dots and scale. Most buttons call
 * HideAnim, which disables input and shrinks the hall, and then ask UIManagerMain to open a popup;
 * InitAnim or uiAnim later restores scale and input. Starting a run spends one energy, flies an
 * effect and hides the hall, then shows the in-game score and diamond count before GameManager
 * starts the game. Diamond changes go through FileData and are mirrored to the shop popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainHall : MonoBehaviour
{
    private Text imageLogo;
    private Button btnLogin;
    private Button btnHead;
    private Button btnLogout;
    private Button btnNotice;
    private Button btnStart;
    private Button btnTheme;
    private Button btnTollGate;
    private Button btnRank;
    private Button btnShop;
    private Button btnMail;
    private Button btnMenu;
    private Transform labelMax;
    private Text textMax;
    private Text labelStart;
    private Text labelLogout;

    private GameObject pointRole;
    private GameObject pointGameMode;
    private GameObject pointMail;
    private GameObject pointShop;

    private Text textDiamond;
    private Text textScoreInGame;

    private Button btnAddDiamond;

    private Transform imageEnergy;
    private Transform imageDiamond;
    /// <summary>
    /// The start effect flies from its own place to the world position of imageEnergyEffectEnd,
    /// then snaps back.
    /// </summary>
    private Transform imageEnergyEffect;
    private Transform imageEnergyEffectEnd;

    /// <summary>
    /// Overlay raised while a run is being launched, so the bottom buttons cannot be pressed during
    /// the transition.
    /// </summary>
    private GameObject noTouch;
    
    
    public Net net;
    public ScreenShoot screenShoot;

    /// <summary>
    /// Every lookup assumes the named child exists under this transform; a missing one makes the
    /// following GetComponent throw. Handlers are added once here, so showing the canvas again does
    /// not stack listeners.
    /// </summary>
    private void Awake()
    {
        net = GameObject.Find("Net").GetComponent<Net>();
        screenShoot = GameObject.Find("CameraScreenShoot").GetComponent<ScreenShoot>();

        imageLogo = transform.Find("ImageLogo").GetComponent<Text>();
        imageLogo.text = ConfigData.language.wordGameName;

        btnLogin = transform.Find("BtnLogin").GetComponent<Button>();

        btnHead = transform.Find("BtnHead").GetComponent<Button>();
        btnLogout = transform.Find("BtnLogout").GetComponent<Button>();
        btnNotice = transform.Find("BtnNotice").GetComponent<Button>();
        btnStart = transform.Find("BtnStart").GetComponent<Button>();
        btnTheme = transform.Find("BtnTheme").GetComponent<Button>();
        pointRole = btnTheme.transform.Find("Point").gameObject;

        btnTollGate = transform.Find("BtnTollGate").GetComponent<Button>();
        pointGameMode = btnTollGate.transform.Find("Point").gameObject;

        btnRank = transform.Find("BottomMenu/BtnRank").GetComponent<Button>();
        btnShop = transform.Find("BottomMenu/BtnShop").GetComponent<Button>();
        pointShop = btnShop.transform.Find("Point").gameObject;

        btnMail = transform.Find("BottomMenu/BtnMail").GetComponent<Button>();
        pointMail = btnMail.transform.Find("Point").gameObject;

        btnMenu = transform.Find("BottomMenu/BtnMenu").GetComponent<Button>();

        labelMax = transform.Find("LabelMax");
        textMax = transform.Find("TextMax").GetComponent<Text>();
        labelStart = transform.Find("BtnStart/LabelStart").GetComponent<Text>();
        labelLogout = transform.Find("BtnLogout/LabelLogout").GetComponent<Text>();

        textDiamond = transform.Find("ImageDiamond/TextDiamond").GetComponent<Text>();
        btnAddDiamond = transform.Find("ImageDiamond/Add").GetComponent<Button>();

        textScoreInGame = transform.Find("TextScoreInGame").GetComponent<Text>();
        // The in-game score label starts hidden and only appears through ShowScore or
        // ShowGameScore.
        textScoreInGame.gameObject.SetActive(false);

        imageEnergy = transform.Find("ImageEnergy");
        imageDiamond = transform.Find("ImageDiamond");
        imageEnergyEffect = transform.Find("EnergyEffect");
        imageEnergyEffectEnd = transform.Find("EnergyEffectEnd");

        noTouch = transform.Find("NoTouch").gameObject;

        labelStart.text = ConfigData.language.startGame;
        labelLogout.text = ConfigData.language.exitBtn;

        textDiamond.text = FileData.GetDiamond().ToString();


        //btn登录点击
        btnLogin.onClick.AddListener(delegate ()
        {
            // Login only plays the click sound here; the signed-in layout is applied by
            // FinishLogin.
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);

        });
        //btn头像点击
        btnHead.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            // Toggles the drop-down under the head. When it is closed, rank moves to head y minus
            // 250, and logout then appears at head y minus 125. When it is open, logout slides
            // back to head y and hides, and rank returns to head y minus 125. With the head at y
            // 0, rank sits at -125 when closed and at -250 when open.
            if (!btnLogout.gameObject.activeSelf)
            {
                btnRank.transform.DOLocalMoveY(btnHead.transform.localPosition.y - 250f, 0.2f).SetEase(Ease.OutBack).OnComplete(delegate ()
                {
                    btnLogout.gameObject.SetActive(true);
                    btnLogout.transform.DOLocalMoveY(btnHead.transform.localPosition.y - 125f, 0.2f).SetEase(Ease.OutBack);
                });
            }
            else
            {
                btnLogout.transform.DOLocalMoveY(btnHead.transform.localPosition.y, 0.2f).OnComplete(delegate ()
                {
                    btnLogout.gameObject.SetActive(false);
                    btnRank.transform.DOLocalMoveY(btnHead.transform.localPosition.y - 125f, 0.2f).SetEase(Ease.OutBack);
                });
            }

        });
        //btn注销点击
        btnLogout.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            // Logout is handed to the menu popup; FinishLogout restores the signed-out layout.
            UIManagerMain.GetSingleton().popupMenu.OnLogoutClick();

        });
        //btn排行点击
        btnRank.onClick.AddListener(delegate ()
        {

            ManagerDebug.Log("BTN RANK ");
            // Guests get no sound and no panel, and the rank button also stays hidden until
            // FinishLogin.
            if (!Global.isLogin)
            {
                return;
            }
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            HideAnim();
            ManagerDebug.Log("Begin Show");
            UIManagerMain.GetSingleton().popupRank.ShowView();
        });
        //btn公告点击
        btnNotice.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            // The notice popup opens over the hall without HideAnim, so the hall keeps its scale
            // and input.
            UIManagerMain.GetSingleton().popupGoodNews.ShowView(true);
        });

        //btn开始游戏点击
        btnStart.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            ManagerDebug.Log("ToStartGame");
            // Nothing happens unless one energy can be spent; when UseEnergy returns false, the
            // hall is left untouched.
            if (GameManager.GetSingleton().energyCtrl.UseEnergy(1))
            {
                MusicController.GetSingleton().SetThemeMusic();
                //暂时关闭主场景下方按钮
                noTouch.SetActive(true);

                //爆炸特效
                imageEnergyEffect.gameObject.SetActive(true);
                // Saved as a local position because the flight uses world positions; restoring it
                // puts the effect back for the next start.
                Vector3 effectStartPos = imageEnergyEffect.transform.localPosition;
                // Disabled at once, so a second tap during the 0.5 s flight cannot spend more
                // energy.
                btnStart.interactable = false;
                imageEnergyEffect.DOMove(imageEnergyEffectEnd.position, 0.5f).OnComplete(delegate ()
                {
                    imageEnergyEffect.gameObject.SetActive(false);

                    imageEnergyEffect.localPosition = effectStartPos;
                    // The run starts only after the hide tweens have finished. Blocking input with
                    // noTouch is removed as the very last step.
                    HideAnim(delegate ()
                    {
                        //分数
                        ShowScore();
                        //钻石
                        ShowGold();
                        // The score label resets to 0 and the diamond label reloads from saved
                        // data before the run begins.
                        UpdateScore(0);
                        UpdateGold(FileData.GetDiamond());
                        // The theme chosen in the skin screen decides the game type, so it has to
                        // be set before StartGame.
                        GameManager.GetSingleton().game.gameType = FileData.GetSelectTheme();
                        //开始游戏
                        GameManager.GetSingleton().StartGame();
                        //打开下方按钮
                        noTouch.SetActive(false);
                    });
                });
            }
        });
        //btn add diamond
        btnAddDiamond.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            // The add-diamond button opens the same shop view as the shop button.
            HideAnim();
            UIManagerMain.GetSingleton().popupShop.ShowShop(true);

        });
        //btn皮肤界面
        btnTheme.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            HideAnim();
            UIManagerMain.GetSingleton().popupTheme.ShowView();

        });
        //btn关卡界面
        btnTollGate.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            HideAnim();
            UIManagerMain.GetSingleton().popupTollGate.ShowView(0);

        });
        //btn商店界面
        btnShop.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            HideAnim();
            UIManagerMain.GetSingleton().popupShop.ShowShop(true);
        });

        //btn邮箱界面
        btnMail.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            HideAnim();
            UIManagerMain.GetSingleton().popupMail.ShowView();
        });

        //btn菜单界面
        btnMenu.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            HideAnim();
            UIManagerMain.GetSingleton().popupMenu.ShowView();
        });
    }

    /// <summary>
    /// Runs after Awake, so every widget reference is already set.
    /// </summary>
    private void Start()
    {
        // The head and logout buttons stay hidden until FinishLogin shows them (at once when signed in).
        pointMail.SetActive(false);

        btnHead.gameObject.SetActive(false);
        btnLogout.gameObject.SetActive(false);
        //排名数据
        textMax.text = ConfigData.normalMode.mileScore.ToString();

        // InitAnim restores full scale and input in case the hall was shrunk before. The camera is
        // then set up for the saved theme, and the input blocker is cleared.
        InitAnim();
        GameManager.GetSingleton().cameraCtrl.InitAnim(FileData.GetSelectTheme());
        noTouch.SetActive(false);

        // Red dots are recomputed from saved scores and PlayerPrefs each time the hall starts.
        CheckGameModePoint();
        CheckRolePoint();
        if (Global.isLogin)
            FinishLogin();
    }
    //当登录完成时
    public void FinishLogin()
    {
        // Swaps the login button for the head and reveals rank, sliding it to 125 units below the
        // head; the logout drop-down stays closed.
        btnLogin.gameObject.SetActive(false);
        btnHead.gameObject.SetActive(true);
        btnRank.gameObject.SetActive(true);
        btnRank.transform.DOLocalMoveY(btnHead.transform.localPosition.y - 125f, 0.2f).SetEase(Ease.OutBack);
    }
    //当登出完成时
    public void FinishLogout()
    {
        // If the drop-down is open, logout slides up into the head first. Rank then slides up too,
        // and only when its 0.2 s tween ends are logout and rank hidden and login shown.
        if (btnLogout.gameObject.activeSelf)
        {
            btnLogout.transform.DOLocalMoveY(btnHead.transform.localPosition.y, 0.2f).OnComplete(delegate ()
            {
                btnLogout.gameObject.SetActive(false);
            });
        }

        btnRank.transform.DOLocalMoveY(btnHead.transform.localPosition.y, 0.2f).OnComplete(delegate ()
        {
            btnLogout.gameObject.SetActive(false);
            btnLogin.gameObject.SetActive(true);
            btnRank.gameObject.SetActive(false);
        });
    }

    //初始化动作
    public void InitAnim()
    {

        // Undoes HideAnim: every element that HideAnim shrinks goes back to scale 1 at once, and
        // all ten buttons become interactable again. btnLogin and btnLogout only get their input
        // back, since HideAnim never shrinks them.
        imageEnergy.transform.localScale = Vector3.one;
        imageDiamond.transform.localScale = Vector3.one;
        imageLogo.transform.localScale = Vector3.one;
        labelMax.localScale = Vector3.one;
        textMax.transform.localScale = Vector3.one;
        btnTheme.transform.localScale = Vector3.one;
        btnTollGate.transform.localScale = Vector3.one;
        btnRank.transform.localScale = Vector3.one;
        btnShop.transform.localScale = Vector3.one;
        btnMail.transform.localScale = Vector3.one;
        btnMenu.transform.localScale = Vector3.one;
        btnNotice.transform.localScale = Vector3.one;
        btnStart.transform.localScale = Vector3.one;
        btnLogin.interactable = true;
        btnLogout.interactable = true;
        btnRank.interactable = true;
        btnTheme.interactable = true;
        btnTollGate.interactable = true;
        btnNotice.interactable = true;
        btnStart.interactable = true;
        btnShop.interactable = true;
        btnMail.interactable = true;
        btnMenu.interactable = true;

        // Passes "0" when the hall is restored; HideAnim passes "1" when it is hidden.
        SDK.ShowMBCSign("0");
    }
    //显示动作
    //参数为 要运动的transform集合
    public IEnumerator uiAnim(List<Transform> listT)
    {
        // cd is both how long each element takes to grow and the pause after it, and the first
        // element waits half of cd. With three elements, the sequence lasts about 0.1 + 3 × (0.2 +
        // 0.2) = 1.3 s.
        float cd = 0.2f;
        float totalTime = cd * 0.5f;

        ///cd    => 元素弹跳时间  
        ///totalTime  => 启动动画时间

        yield return new WaitForSeconds(totalTime);
        for (int i = 0; i < listT.Count; i++)
        {
            ManagerDebug.Log("TRANSFORM : " + listT[i]);
            // Null entries are logged and skipped without a pause.
            if (listT[i] == null)
            {
                ManagerDebug.Log(listT[i] + "  IS NULL !");
                continue;
            }
            // Each element grows to full size over cd seconds, one frame at a time.
            while (listT[i].localScale.x < 1)
            {
                // Only x is tested, while the step is added to all three axes from the current
                // scale. At 60 frames per second each step adds about 0.083, so growing from 0
                // takes roughly 12 frames. An element already at scale 1 or more skips the growth
                // but still gets the 0.2 s pause.
                listT[i].localScale += Time.deltaTime / cd * Vector3.one;
                yield return null;
            }
            // Snaps to exactly 1 because the last frame step usually overshoots.
            listT[i].localScale = Vector3.one;
            yield return new WaitForSeconds(cd);
        }
        // Input returns only after the whole sequence, so taps during the reveal are ignored.
        btnLogin.interactable = true;
        btnLogout.interactable = true;
        btnRank.interactable = true;
        btnTheme.interactable = true;
        btnTollGate.interactable = true;
        btnNotice.interactable = true;
        btnStart.interactable = true;
        btnShop.interactable = true;
        btnMail.interactable = true;
        btnMenu.interactable = true;
    }
    public void HideAnim(Action callback = null)
    {
        // Input goes off first, so no button can fire during the 0.15 s shrink. btnHead, btnLogin
        // and btnLogout are not shrunk and stay visible.
        btnLogin.interactable = false;
        btnLogout.interactable = false;
        btnRank.interactable = false;
        btnTheme.interactable = false;
        btnTollGate.interactable = false;
        btnShop.interactable = false;
        btnMail.interactable = false;
        btnMenu.interactable = false;
        btnNotice.interactable = false;
        btnStart.interactable = false;
        imageEnergy.transform.DOScale(Vector3.zero, 0.15f);
        imageDiamond.transform.DOScale(Vector3.zero, 0.15f);
        btnRank.transform.DOScale(Vector3.zero, 0.15f);
        imageLogo.transform.DOScale(Vector3.zero, 0.15f);
        labelMax.DOScale(Vector3.zero, 0.15f);
        textMax.transform.DOScale(Vector3.zero, 0.15f);
        btnTheme.transform.DOScale(Vector3.zero, 0.15f);
        btnTollGate.transform.DOScale(Vector3.zero, 0.15f);
        btnShop.transform.DOScale(Vector3.zero, 0.15f);
        btnMail.transform.DOScale(Vector3.zero, 0.15f);
        btnMenu.transform.DOScale(Vector3.zero, 0.15f);
        btnNotice.transform.DOScale(Vector3.zero, 0.15f);
        btnStart.transform.DOScale(Vector3.zero, 0.15f);
        // This second identical tween on imageDiamond carries the completion hook, so callback
        // runs once, when the 0.15 s shrinks end; a null callback means nothing runs.
        imageDiamond.transform.DOScale(Vector3.zero, 0.15f).OnComplete(delegate ()
        {
            if (callback != null)
            {
                callback();
            }
        });
        SDK.ShowMBCSign("1");
    }
    ///<summary>
    ///显示分数
    ///</summary>
    public void ShowScore()
    {
        // Pops the score label from zero to full size in 0.08 s; ShowGold does the same for the
        // diamond label.
        textScoreInGame.gameObject.SetActive(true);
        textScoreInGame.transform.localScale = Vector3.zero;
        textScoreInGame.transform.DOScale(Vector3.one, 0.08f);
    }
    ///<summary>
    ///显示钻石C
    ///</summary>
    public void ShowGold()
    {
        textDiamond.gameObject.SetActive(true);
        textDiamond.transform.localScale = Vector3.zero;
        textDiamond.transform.DOScale(Vector3.one, 0.08f);
    }
    ///<summary>
    ///更新体力
    ///</summary>
    public void UpdateEnergy()
    {
        // Hands the energy refresh entirely to GameManager's energy controller.
        GameManager.GetSingleton().energyCtrl.InitEnergy();
    }
    ///<summary>
    ///更新游戏内分数
    ///</summary>
    public void UpdateScore(int score)
    {
        ManagerDebug.Log("更新屏幕分数 : " + score + "     当前分数 " + GameManager.GetSingleton().game.nowScore);
        textScoreInGame.text = score.ToString();
    }
    ///<summary>
    ///更新钻石
    ///</summary>
    public void UpdateGold(int gold)
    {
        // Keeps the hall label and the shop popup's diamond count in step. Every caller shown
        // passes the saved total, not a delta.
        textDiamond.text = gold.ToString();
        UIManagerMain.GetSingleton().popupShop.UpdateDiamond(gold);
    }
    ///<summary>
    ///更新游戏模式分数
    ///</summary>
    public void UpdateMaxScore()
    {
        // Shows the saved best score for the currently selected theme, while Start fills the same
        // label from the config value.
        textMax.text = FileData.GetScore(FileData.GetSelectTheme()).ToString();
    }
    ///<summary>
    ///更新主页面数据
    ///</summary>
    public void UpdateAllMainHallData()
    {
        // Reloads diamonds, best score and energy from saved data in one call.
        UpdateGold(FileData.GetDiamond());
        UpdateMaxScore();
        UpdateEnergy();
    }
    ///<summary>
    ///显示游戏内分数
    ///</summary>
    public void ShowGameScore()
    {
        // Unlike ShowScore, this only activates the label and does not reset its scale.
        textScoreInGame.gameObject.SetActive(true);
    }
    ///<summary>
    ///隐藏游戏内分数
    ///</summary>
    public void HideGameScore()
    {
        textScoreInGame.gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示邮箱红点
    /// </summary>
    public void ShowMailPoint()
    {
        // The mail dot starts hidden in Start; these calls toggle it afterwards.
        pointMail.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏邮箱红点
    /// </summary>
    public void HideMailPoint()
    {
        pointMail.gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示商店红点
    /// </summary>
    public void ShowShopPoint()
    {
        pointShop.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏商店红点
    /// </summary>
    public void HideShopPoint()
    {
        pointShop.gameObject.SetActive(false);
    }
    /// <summary>
    /// 检查皮肤红点
    /// </summary>
    public void CheckRolePoint()
    {
        // The skin dot shows if any character with unlockType 0 has no PlayerPrefs key under its
        // clientId. With an empty character list, the dot stays hidden.
        bool hasNewRole = false;
        for (int i = 0; i < ConfigData.characters.Length; i++)
        {
            if (ConfigData.characters[i].unlockType == 0)
            {
                if (!PlayerPrefs.HasKey(ConfigData.characters[i].clientId.ToString()))
                {
                    hasNewRole = true;
                    break;
                }
            }
        }
        pointRole.SetActive(hasNewRole);
    }

    public void CheckGameModePoint()
    {
        ManagerDebug.Log("CHECK  GAME   MODE  ");
        // The mode dot shows while any of modes 0, 1 and 2 still has a saved score of 0. For
        // example, scores of 120, 0 and 50 show it, while 120, 40 and 50 hide it.
        if (FileData.GetScore(0) == 0 || FileData.GetScore(1) == 0 || FileData.GetScore(2) == 0)
        {
            pointGameMode.SetActive(true);
        }
        else
        {
            pointGameMode.SetActive(false);
        }
    }


    public void HideCanvas()
    {
        // Toggles the whole hall object, which also stops any coroutine running on this component.
        gameObject.SetActive(false);
    }
    public void ShowCanvas()
    {
        gameObject.SetActive(true);
    }

    public void OnDiamondChangeEvent(int num, int means)
    {
        ManagerDebug.Log("OnDiamondChangeEvent  : " + num + "    " + means);
        //0【支付】；1【游戏内获得】；2【活动获得】；3【游戏内道具购买金币】
        ManagerDebug.Log("钻石增加前 : " + FileData.GetDiamond());
        // num is added as given, and the label and shop are then refreshed from the new saved
        // total.
        FileData.AddDiamond(num);
        ManagerDebug.Log("钻石增加后 : " + FileData.GetDiamond());

        UpdateGold(FileData.GetDiamond());

        // Only means 0, 1 and 2 are reported to the SDK, each with the absolute amount, so num -30
        // with means 1 reports 30. Means 3, or any other value, changes the balance without a
        // report.
        switch (means)
        {
            case 0:
                //pay
                {
                    SDK.OnPurchase(Math.Abs(num), 0);
                }
                break;
            case 1:
                //ingame
                {
                    SDK.OnPurchase(Math.Abs(num), 1);
                }
                break;
            case 2:
                //event
                {
                    SDK.OnPurchase(Math.Abs(num), 2);
                }
                break;
        }
    }

}
