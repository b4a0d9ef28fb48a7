/*
 * Acts as the main screen's UI hub. Awake attaches MainHall and every popup component to their
 * named children, then decides from the saved account and global login flags whether to show the
 * login popup or go straight to the hall. Start runs after all Awakes and hides every popup except
 * the login popup, whose visibility Awake has already decided. It also keeps a stack of open
 * popups, so a back action closes the most recent one or runs a fallback when none are open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManagerMain : MonoBehaviour
{
    private static UIManagerMain mng;

    public MainHall mainHall;

    public PopupTheme popupTheme;

    public PopupTollGate popupTollGate;

    public PopupLogin popupLogin;

    public PopupUnlock popupUnlock;

    public PopupRank popupRank;

    public PopupShop popupShop;

    public PopupRebirth popupRebirth;

    public PopupMail popupMail;

    public PopupMenu popupMenu;

    public PopupShare popupShare;

    public PopupCount popupCount;

    public PopupLoginNotice popupLoginNotice;

    public PopupAboutUs popupAboutUs;

    public PopupReduceQuality popupReduceQuality;

    public PopupSetting popupSetting;

    public PopupOnSale popupOnSale;

    public PopupGoodNews popupGoodNews;

    public PopupBuyEnergy popupBuyEnergy;

    /// <summary>
    /// Open popups are kept in order with the most recent last, and each popup appears at most
    /// once.
    /// </summary>
    private List<PopupEvent> listPopup = new List<PopupEvent>();

    private GameObject mask1;

    public static UIManagerMain GetSingleton()
    {
        return UIManagerMain.mng;
    }

    private void Awake()
    {
        // Only the first instance becomes the singleton, but later instances still run the rest of
        // Awake.
        if (UIManagerMain.mng == null)
        {
            UIManagerMain.mng = this;
        }
        // Popup behaviours are added at runtime rather than placed on the objects in the scene.
        // Adding one to an active object runs its Awake immediately, so each popup can resolve its
        // children before Start hides it.
        this.mainHall = base.gameObject.AddComponent<MainHall>();
        this.popupTheme = base.transform.Find("PopupTheme").gameObject.AddComponent<PopupTheme>();
        this.popupTollGate = base.transform.Find("PopupTollGate").gameObject.AddComponent<PopupTollGate>();
        this.popupLogin = base.transform.Find("PopupLogin").gameObject.AddComponent<PopupLogin>();
        this.popupUnlock = base.transform.Find("PopupUnlock").gameObject.AddComponent<PopupUnlock>();
        this.popupRank = base.transform.Find("PopupRank").gameObject.AddComponent<PopupRank>();
        this.popupShop = base.transform.Find("PopupShop").gameObject.AddComponent<PopupShop>();
        this.popupRebirth = base.transform.Find("PopupRebirth").gameObject.AddComponent<PopupRebirth>();
        this.popupMail = base.transform.Find("PopupMail").gameObject.AddComponent<PopupMail>();
        this.popupMenu = base.transform.Find("PopupMenu").gameObject.AddComponent<PopupMenu>();
        this.popupShare = base.transform.Find("PopupShare").gameObject.AddComponent<PopupShare>();
        this.popupCount = base.transform.Find("PopupCount").gameObject.AddComponent<PopupCount>();
        this.popupLoginNotice = base.transform.Find("PopupLoginNotice").gameObject.AddComponent<PopupLoginNotice>();
        this.popupAboutUs = base.transform.Find("PopupAboutUs").gameObject.AddComponent<PopupAboutUs>();
        this.popupReduceQuality = base.transform.Find("PopupReduceQuality").gameObject.AddComponent<PopupReduceQuality>();
        this.popupSetting = base.transform.Find("PopupSetting").gameObject.AddComponent<PopupSetting>();
        this.popupOnSale = base.transform.Find("PopupOnSale").gameObject.AddComponent<PopupOnSale>();
        this.popupGoodNews = base.transform.Find("PopupGoodNews").gameObject.AddComponent<PopupGoodNews>();
        this.popupBuyEnergy = base.transform.Find("PopupBuyEnergy").gameObject.AddComponent<PopupBuyEnergy>();
        // GameObject.Find only returns active objects, so Mask1 must be active at this point.
        this.mask1 = GameObject.Find("Mask1");
        Dictionary<string, object> loginAccount = FileData.GetLoginAccount();
        // The saved account dictionary must contain the FileData.account key. An empty account or
        // an explicit logout sends the player to the login popup, and the logout flag is then
        // cleared so it applies only once.
        if (string.IsNullOrEmpty(loginAccount[FileData.account].ToString()) || Global.hasLogout)
        {
            ManagerDebug.Log("本地没有帐号信息 或者 当前是登出状态");
            this.mainHall.HideAnim(null);
            this.popupLogin.ShowView();

            if (Global.hasLogout)
            {
                Global.hasLogout = false;
            }
        }
        else
        {
            ManagerDebug.Log("本地帐号信息 : " + MiniJSONSelf.Json.Serialize(loginAccount));
            // An account is saved but the player is neither logged in nor in local mode, so the
            // login popup stays up while a login is retried through the hall's network object.
            if (!Global.isLogin && !Global.localMode)//登录失败
            {
                this.popupLogin.ShowView();
                this.popupMenu.SetSignInInfo(Global.userName, Global.spriteHeadImage);
                GetSingleton().mainHall.net.Login();
            }
            else
            {
                this.popupLogin.HideView();
                this.popupMenu.SetSignInInfo(Global.userName, Global.spriteHeadImage);
                // The friend SDK call is made only for an online login whose platform entry is not
                // "0".
                if (Global.isLogin && FileData.dicAccount[FileData.platform].ToString() != "0")
                {
                    SDK.CallFriend();
                }
                ManagerDebug.Log("开始时候的数据 :  "+ MiniJSONSelf.Json.Serialize(FileData.dicGame));
            }
        }
    }

    public void Start()
    {
        PopupCommon.GetSingleton().BandingAlpha();
        PopupCommon.GetSingleton().SetBtnText();
        PopupCommon.GetSingleton().gameObject.SetActive(false);
        // The popups are deactivated here rather than in Awake so their own Awake setup has
        // already run. popupLogin is not in this list because Awake has already chosen whether it
        // shows.
        this.popupTheme.gameObject.SetActive(false);
        this.popupTollGate.gameObject.SetActive(false);
        this.popupUnlock.gameObject.SetActive(false);
        this.popupRank.gameObject.SetActive(false);
        this.popupShop.gameObject.SetActive(false);
        this.popupRebirth.gameObject.SetActive(false);
        this.popupMail.gameObject.SetActive(false);
        this.popupMenu.gameObject.SetActive(false);
        this.popupShare.gameObject.SetActive(false);
        this.popupCount.gameObject.SetActive(false);
        this.popupLoginNotice.gameObject.SetActive(false);
        this.popupAboutUs.gameObject.SetActive(false);
        this.popupReduceQuality.gameObject.SetActive(false);
        this.popupSetting.gameObject.SetActive(false);
        this.popupOnSale.gameObject.SetActive(false);
        this.popupGoodNews.gameObject.SetActive(false);
        this.popupBuyEnergy.gameObject.SetActive(false);
        this.mask1.SetActive(false);
    }

    /// <summary>
    /// 关闭最近打开的界面
    /// </summary>
    public void CloseLastOpenPopup(Action ifHasNotPopup)
    {
        // Does nothing until a singleton exists. Otherwise it pops the most recent popup, calling
        // its HideView before removing it.
        if (UIManagerMain.mng == null)
        {
            return;
        }
        if (listPopup.Count > 0)
        {
            PopupEvent lastPop = listPopup[listPopup.Count - 1];
            lastPop.HideView();
            listPopup.RemoveAt(listPopup.Count - 1);
        }
        else
        {
            // When no popups are recorded, the fallback runs, so the caller must pass a non-null
            // action.
            ifHasNotPopup();
        }
    }

    /// <summary>
    /// 添加进panel面板打开记录中
    /// </summary>
    /// <param name="popup"></param>
    public void AddOpenPopup(PopupEvent popup)
    {
        // Re-adding a popup that is already recorded moves it to the top instead of duplicating
        // it. For example, [A, B] with A added becomes [B, A].
        if (listPopup.Contains(popup))
            listPopup.Remove(popup);
        listPopup.Add(popup);
    }

    /// <summary>
    /// 从panel面板打开记录中移出打开记录
    /// </summary>
    /// <param name="popup"></param>
    public void RemoveOpenPopup(PopupEvent popup)
    {
        // Removing a popup that is not recorded leaves the list unchanged.
        if (listPopup.Contains(popup))
            listPopup.Remove(popup);
    }
}
