/*
 * Runs the main menu popup. Awake finds each row under the scroll content, attaches click
 * handlers, and fills in the version text, sound state and localized labels once. ShowView decides
 * which optional rows are visible: quit only on Android, and the send-info row when the SDK allows
 * it. It then slides the title in and sizes the content from the rows left active. The sound
 * toggle keeps its state in the voiceOn PlayerPrefs key, where 0 means on. HideView reverses the
 * entry animation and hands back to the main hall; logout saves data, resets login state and
 * reloads the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PopupMenu : PopupEvent
{
    /// <summary>
    /// Screen aspect relative to 9:16, for example 1.0 at 1080x1920; it feeds the title's target Y.
    /// </summary>
    private float screenHeightScale;

    public Transform title;
    public Button btnBack;

    public Transform content;

    public Button btnSignIn;
    public Button btnBind;
    public Button btnVoiceOn;
    public Button btnAboutUs;
    public Button btnComment;
    public Button btnLogout;
    public GameObject btnSendInfo;
    public Button btnSetting;
    public Button btnQuit;

    public Text textVoice;
    public Image imageVoice;

    public Text textSignIn;
    public Image imageSignIn;

    private Text textBindSocialAccount;
    private Text textAboutus;
    private Text textComment;
    private Text textLogout;
    private Text textSendInfo;
    private Text textSetting;
    private Text textQuit;

    /// <summary>
    /// Store pages opened by the comment button, chosen by the runtime platform.
    /// </summary>
    private string commentUrl_android = "https://play.google.com/store/apps/details?id=com.example.game";
    private string commentUrl_ios = "https://itunes.apple.com/app/id0000000000";

    public Text textVersion;
    private Button switchSendInfo;

    void Awake()
    {
        float w = Screen.width / 9.0f;
        screenHeightScale = Screen.height / (16.0f * w);

        title = transform.Find("Title");

        content = transform.Find("ScrollView/Viewport/Content");
        // Starts collapsed so ShowView's scale tween grows it in.
        content.transform.localScale = Vector3.zero;

        btnBack = transform.Find("Title/BtnBack").GetComponent<Button>();
        btnBack.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            HideView();
        });

        btnSignIn = content.Find("btnSignIn").GetComponent<Button>();
        btnBind = content.Find("btnBind").GetComponent<Button>();
        btnVoiceOn = content.Find("btnMusic").GetComponent<Button>();
        btnAboutUs = content.Find("btnAboutUs").GetComponent<Button>();
        btnComment = content.Find("btnComment").GetComponent<Button>();
        btnLogout = content.Find("btnLogout").GetComponent<Button>();
        // Kept as a GameObject because its clickable part is the child State button found below.
        btnSendInfo = content.Find("SendInfo").gameObject;
        btnSetting = content.Find("Setting").GetComponent<Button>();
        btnQuit = content.Find("btnQuit").GetComponent<Button>();

        textBindSocialAccount = btnBind.transform.Find("Text").GetComponent<Text>();
        textAboutus = btnAboutUs.transform.Find("Text").GetComponent<Text>();
        textComment = btnComment.transform.Find("Text").GetComponent<Text>();
        textLogout = btnLogout.transform.Find("Text").GetComponent<Text>();
        textSendInfo = btnSendInfo.transform.Find("Text").GetComponent<Text>();
        textSetting = btnSetting.transform.Find("Text").GetComponent<Text>();
        textQuit = btnQuit.transform.Find("Text").GetComponent<Text>();

        switchSendInfo = btnSendInfo.transform.Find("State").GetComponent<Button>();

        textVoice = btnVoiceOn.transform.Find("Text").GetComponent<Text>();
        textSignIn = btnSignIn.transform.Find("Text").GetComponent<Text>();
        imageSignIn = btnSignIn.transform.Find("Image/Image").GetComponent<Image>();

        btnSignIn.onClick.AddListener(() => {
        });

        btnBind.onClick.AddListener(() =>
        {
            OnBindClick();
        });

        btnVoiceOn.onClick.AddListener(() =>
        {
            OnVoiceClick();
        });

        btnAboutUs.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            OnAboutUsClick();
        });

        btnComment.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");

            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL(commentUrl_android);
            }
            else
            {
                Application.OpenURL(commentUrl_ios);
            }

        });

        switchSendInfo.onClick.AddListener(() =>
        {
            OnSwitchClick();
        });

        btnSetting.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            OnSettingClick();
        });

        btnLogout.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            OnLogoutClick();
        });

        btnQuit.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            // Data is saved before the confirmation appears, so it is written even if the player
            // cancels.
            FileData.SaveGameData();
            PopupCommon.GetSingleton().ShowView("Are you sure to quit?", true, () =>
            {
                Application.Quit();
            });
        });

        // These run after all the lookups above because they write into the texts and images just
        // found.
        SetVersion();

        InitVoice();

        InitLanguage();
    }

    public void ShowView()
    {
        // This only ever hides the quit row, on non-Android platforms; nothing here shows it
        // again.
        if (Application.platform != RuntimePlatform.Android)
        {
            btnQuit.gameObject.SetActive(false);
        }

        // The switch sprite is refreshed only when the row is visible.
        bool isShow = SDK.ShowSwitch();
        btnSendInfo.gameObject.SetActive(isShow);
        if ( isShow )
        {
            bool status = SDK.SwitchStatus();
            SetSwitchStatus(status);
        }

        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
        // At a scale of 1.0 the title ends at 1334 / 2 - 60 = 607.
        title.DOLocalMoveY(1334 * screenHeightScale / 2 - 60, 0.2f);
        gameObject.SetActive(true);

        content.transform.DOScale(Vector3.one, 0.15f);
        // Height is set from the shown children at 160 per row, so hidden buttons leave no empty
        // space.
        SetContentHeight();
    }

    public override void HideView()
    {
        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -60);
        title.DOLocalMoveY(1334 * screenHeightScale / 2 + 60, 0.15f);

        // The content hides in 0.10 s, faster than the title's 0.15 s, and the panel deactivates
        // when this tween completes.
        content.transform.DOScale(Vector3.zero, 0.10f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            UIManagerMain.GetSingleton().mainHall.InitAnim();
        });
    }

    public void SetSignInInfo(string name, Sprite spriteHead)
    {
        textSignIn.text = name;
        // A null head sprite falls back to the default head icon.
        if (spriteHead == null)
        {
            imageSignIn.sprite = Resources.Load<Sprite>("UI/headIcon");
        }
        else
        {
            imageSignIn.sprite = spriteHead;
        }

        // Bind is shown only when Global.platform is "0", and logout once sign-in info arrives.
        // SetContentHeight counts these changes only on the next ShowView.
        btnBind.gameObject.SetActive(Global.platform == "0");
        btnLogout.gameObject.SetActive(true);
    }


    private void InitVoice()
    {
        // 0, which is also the default when voiceOn is absent, means music on; 1 means off.
        int voice = 0;
        if (PlayerPrefs.HasKey("voiceOn"))
        {
            voice = PlayerPrefs.GetInt("voiceOn");
        }

        textVoice.text = voice == 0 ? ConfigData.language.wordMusicOn : ConfigData.language.wordMusicOff;
        imageVoice = btnVoiceOn.transform.Find("Image").GetComponent<Image>();
        imageVoice.sprite = voice == 0 ? Resources.Load<Sprite>("UI/voiceOn") : Resources.Load<Sprite>("UI/voiceOff");

    }

    private void OnBindClick()
    {
        // When not logged in it returns with no sound or message; in local mode it shows a notice
        // instead of calling the SDK.
        if (!Global.isLogin)
        {
            return;
        }

        if (Global.localMode)
        {
            PopupCommon.GetSingleton().ShowView(ConfigData.language.wordNoServerInfo);
            return;
        }

        SoundController.GetSingleton().StartPlay("Sound/btnclick");
        SDK.CallBind();
    }

    private void OnVoiceClick()
    {
        int voice = 0;
        if (PlayerPrefs.HasKey("voiceOn"))
        {
            voice = PlayerPrefs.GetInt("voiceOn");
        }

        // Both controllers flip their own mute state, and the stored flag is flipped next to
        // match.
        MusicController.GetSingleton().MuteChange();
        SoundController.GetSingleton().MuteChange();

        voice = voice == 0 ? 1 : 0;
        PlayerPrefs.SetInt("voiceOn", voice);

        textVoice.text = voice == 0 ? ConfigData.language.wordMusicOn : ConfigData.language.wordMusicOff;
        imageVoice = btnVoiceOn.transform.Find("Image").GetComponent<Image>();
        imageVoice.sprite = voice == 0 ? Resources.Load<Sprite>("UI/voiceOn") : Resources.Load<Sprite>("UI/voiceOff");

        // The click sound is played only after the mute change.
        SoundController.GetSingleton().StartPlay("Sound/btnclick");
    }


    private void OnAboutUsClick()
    {
        UIManagerMain.GetSingleton().popupAboutUs.ShowView();
    }

    private void OnSwitchClick(){
        // Reads the SDK's current status and inverts it, then updates the sprite before passing
        // the new status to the SDK.
        bool status = !SDK.SwitchStatus();
        SetSwitchStatus(status);
        SDK.ChangeStatus(status);
    }

    private void SetSwitchStatus(bool show){
        ManagerDebug.Log(switchSendInfo.ToString());
        if (show){
            switchSendInfo.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/usage_on");
        }else{
            switchSendInfo.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/usage_off");
        }
    }

    private void OnSettingClick()
    {
        UIManagerMain.GetSingleton().popupSetting.ShowView();
    }


    public void OnLogoutClick()
    {
        // Game data is saved before the account and login state are cleared.
        FileData.SaveGameData();
        Global.isLogin = false;
        Global.hasLogout = true;
        Global.ClearGlobalAccount();
        Global.ifFirstRequestRankList = true;
        UIManagerMain.GetSingleton().popupRank.Clear();

        // LoadScene uses single mode by default, replacing the currently loaded scene.
        SceneManager.LoadScene("Main");
    }

    private void SetContentHeight()
    {
        int shownRows = 0;
        foreach (Transform child in content)
        {
            // activeSelf reads each row's own flag; for example, seven active rows give a height
            // of 7 * 160 = 1120.
            if (child.gameObject.activeSelf)
                shownRows++;
        }
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, shownRows * 160);
    }

    private void SetVersion()
    {
        // The label is looked up here, replacing whatever the public field held.
        textVersion = transform.Find("version").GetComponent<Text>();
        textVersion.text = SDK.GetVersion();
    }

    private void InitLanguage()
    {
        textSignIn.text = ConfigData.language.wordSignIn;
        title.Find("Text").GetComponent<Text>().text = ConfigData.language.wordMenu;
        textBindSocialAccount.text = ConfigData.language.wordBindSocialAccount;
        textAboutus.text = ConfigData.language.wordAboutUs;
        textComment.text = ConfigData.language.wordComment;
        textLogout.text = ConfigData.language.wordLogout;
        textSendInfo.text = ConfigData.language.wordSendInfo;
        textSetting.text = ConfigData.language.wordSetting;
        textQuit.text = ConfigData.language.wordQuitGame;
    }
}
