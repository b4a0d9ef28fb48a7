/*
 * The login screen. Each of the three buttons shows the wait indicator and starts an SDK login.
 * LoginSuccess and LoginFailed are the two completion paths. Both hide this view, start the main
 * hall, save the account through FileData.WriteLoginAccount, refresh hall data, hide the wait
 * indicator, check hall points, tell the SDK login is done, and offer the good-news popup. Success
 * switches to online mode and loads network data. Failure switches to local mode and fills the
 * Global account fields from saved data or the device address.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupLogin : MonoBehaviour {

    Button btnFaceBook;
    Button btnTwitter;
    Button btnGuest;
    Text textLoginWithFacebook;
    Text textLoginWithTwitter;
    Text textLoginAsGuest;
    void Awake() {
        btnFaceBook = transform.Find("View/BtnFaceBook").GetComponent<Button>();
        btnTwitter = transform.Find("View/BtnTwitter").GetComponent<Button>();
        btnGuest = transform.Find("View/BtnGuest").GetComponent<Button>();
        textLoginWithFacebook = btnFaceBook.transform.Find("Text").GetComponent<Text>();
        textLoginWithTwitter = btnTwitter.transform.Find("Text").GetComponent<Text>();
        textLoginAsGuest = btnGuest.transform.Find("Text").GetComponent<Text>();
        btnFaceBook.onClick.AddListener(delegate {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            FacebookLogin();
        });

        btnTwitter.onClick.AddListener(delegate {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            TwitterLogin();
        });

        btnGuest.onClick.AddListener(delegate {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            GuestLogin();
        });
        InitLanguage();
    }
    public void ShowView() {
        gameObject.SetActive(true);
    }
    public void HideView() {
        gameObject.SetActive(false);
    }
    public void LoginSuccess() {
        // ShowWait here and HideWait further down both run within this one synchronous method.
        PopupWait.getInstance().ShowWait();
        Global.isLogin = true;
        Global.localMode = false;
        // The friend list is reset to an empty id list before SDK.CallFriend requests it.
        Global.jsonFriend = "{\"ids\":[]}";
        HideView();
        UIManagerMain.GetSingleton().mainHall.InitAnim();
        UIManagerMain.GetSingleton().mainHall.FinishLogin();
        FileData.WriteLoginAccount(Global.account, Global.userName, Global.headImgUrl, Global.platform);
        // "0" is the platform that LoginFailed assigns when it falls back to the device address.
        // Only then is the notice with Facebook and Twitter buttons shown; otherwise it is hidden.
        if (Global.platform == "0") {
            UIManagerMain.GetSingleton().popupLoginNotice.ShowView();
        }
        else {
            UIManagerMain.GetSingleton().popupLoginNotice.HideView();
        }
        SDK.CallFriend();
        UIManagerMain.GetSingleton().mainHall.UpdateAllMainHallData();
        UIManagerMain.GetSingleton().mainHall.net.LoadData();

        // Sale info is requested only on the iPhone player or in the Windows editor.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            UIManagerMain.GetSingleton().mainHall.net.GetOnSaleInfo();
        }

        UIManagerMain.GetSingleton().mainHall.net.GetAdsAbout();

        PopupWait.getInstance().HideWait();
        UIManagerMain.GetSingleton().mainHall.CheckGameModePoint();
        UIManagerMain.GetSingleton().mainHall.CheckRolePoint();
        SDK.CallSDKHasLogin();
        UIManagerMain.GetSingleton().popupGoodNews.ShowView();
    }
    public void LoginFailed() {
        // isLogin is set even on failure. localMode = true marks the session as offline.
        Global.isLogin = true;
        Global.localMode = true;
        ManagerDebug.Log("Global Account :  " + Global.account);

        // There are three cases. An account already in Global loads player info for the account
        // saved in dicAccount. An empty saved account falls back to the device address with
        // platform "0". Otherwise all four fields are restored from the saved login.
        if (!string.IsNullOrEmpty(Global.account)) {
            ManagerDebug.Log("00");
            FileData.GetPlayerInfoByAccount(FileData.dicAccount[FileData.account].ToString());
        }
        else {
            if (string.IsNullOrEmpty(FileData.dicAccount[FileData.account].ToString())) {
                ManagerDebug.Log("11");
                Global.account = SDK.GetMacAddress();
                Global.userName = string.Empty;
                Global.headImgUrl = string.Empty;
                Global.platform = "0";
            }
            else {
                ManagerDebug.Log("22");
                // The saved login is reloaded before its fields are copied into Global.
                FileData.GetLoginAccount();
                Global.account = FileData.dicAccount[FileData.account].ToString();
                Global.userName = FileData.dicAccount[FileData.username].ToString();
                Global.headImgUrl = FileData.dicAccount[FileData.headurl].ToString();
                Global.platform = FileData.dicAccount[FileData.platform].ToString();
            }
        }
        // This reads the username before WriteLoginAccount below, so it shows the name that was
        // already saved.
        UIManagerMain.GetSingleton().popupMenu.SetSignInInfo(FileData.dicAccount[FileData.username].ToString(), null);
        HideView();
        UIManagerMain.GetSingleton().mainHall.InitAnim();
        UIManagerMain.GetSingleton().mainHall.FinishLogin();
        FileData.WriteLoginAccount(Global.account, Global.userName, Global.headImgUrl, Global.platform);
        UIManagerMain.GetSingleton().mainHall.UpdateAllMainHallData();
        // The theme is loaded only on this offline path.
        GameManager.GetSingleton().LoadTheme();
        PopupWait.getInstance().HideWait();
        UIManagerMain.GetSingleton().mainHall.CheckGameModePoint();
        UIManagerMain.GetSingleton().mainHall.CheckRolePoint();
        SDK.CallSDKHasLogin();
        UIManagerMain.GetSingleton().popupGoodNews.ShowView();
    }

    public void FacebookLogin() {
        PopupWait.getInstance().ShowWait();
        SDK.CallFacebookLogin();
    }
    public void TwitterLogin() {
        PopupWait.getInstance().ShowWait();
        SDK.CallTwitterLogin();
    }
    public void GuestLogin() {
        PopupWait.getInstance().ShowWait();
        SDK.CallGuestLogin();
    }

    private void InitLanguage() {
        textLoginWithFacebook.text = ConfigData.language.wordLoginWith;
        textLoginWithTwitter.text = ConfigData.language.wordLoginWith;
        textLoginAsGuest.text = ConfigData.language.wordLoginAsGuest;
    }
}
