/*
 * Receives results from the platform SDK as string messages and turns them into game state. The
 * sign-in and bind callbacks parse a JSON object, copy its avatar, userName, sign and platform
 * fields into Global, and then ask the main hall's network object to log in or bind. The other
 * callbacks handle friend data, purchases, ad rewards, ad revives, waiting popups and saving.
 */
using System.Collections.Generic;
using MiniJSONSelf;
using UnityEngine;
public class SDKCallback : MonoBehaviour
{
    //系统登录成功回调
    public void SDKCallbackSignIn(string msg)
    {
        ManagerDebug.Log(msg);
        Dictionary<string, object> msgDic = Json.Deserialize(msg) as Dictionary<string, object>;
        Global.headImgUrl = msgDic["avatar"].ToString();
        Global.userName = msgDic["userName"].ToString();
        Global.account = msgDic["sign"].ToString();
        Global.platform = msgDic["platform"].ToString();
        FileData.dicGame[FileData.sdkUserId] = msgDic["userId"].ToString();
        ManagerDebug.Log("******************************************接收到的 userId  : "+FileData.dicGame[FileData.sdkUserId].ToString());
        Debug.LogWarning("URL1 : "+Global.headImgUrl);
        ManagerDebug.Log("SDK SIGN IN : "+Global.account);
        UIManagerMain.GetSingleton().mainHall.net.Login();
    }
    //系统登录取消
    public void SDKCallbackSignInCanceled()
    {        
        PopupWait.getInstance().HideWait();
        PopupCommon.GetSingleton().ShowView(ConfigData.language.wordFailedToTry);
    }
    //系统登录失败
    public void SDKCallbackSignInFailed()
    {
    }
    //系统登录失败
    public void SDKCallbackSignInFailed(string str)
    {
    }

    public void SignFailed(string str)
    {
    }


    //绑定回调，返回绑定类型（platform:
    //"Google"或者"Facebook"或者"Apple"）
    public void SDKCallbackBind(string msg)
    {
        Dictionary<string, object> msgDic = Json.Deserialize(msg) as Dictionary<string, object>;
        Global.bindHeadImgUrl = msgDic["avatar"].ToString();
        Global.bindUserName = msgDic["userName"].ToString();
        Global.bindAccount = msgDic["sign"].ToString();
        Global.bindPlatform = msgDic["platform"].ToString();
        UIManagerMain.GetSingleton().mainHall.net.Bind();
    }


    //好友游戏数据回调
    public void SDKCallbackFriend(string msg)
    {
        // An empty message keeps the previous friend JSON, but the request is still marked done
        // and the rank list is still fetched.
        if (!string.IsNullOrEmpty(msg))
        {
            Global.jsonFriend = msg;
        }
        Global.hasRequestFriendList = true;
        UIManagerMain.GetSingleton().mainHall.net.GetAllRankList();
    }

    #region 支付
    //支付回调
    public void SDKCallbackPay(string id)
    {
        ShopCtrl.RewardAfterBuyDiamond(id);
        int diamondNum = ShopCtrl.GetDiamondNumById(id);
        UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(diamondNum, 0);
    }
    #endregion

    #region 广告

    //视频广告是否播放完成
    public void SDKCallbackAdsReviveFinished()
    {
        // Uses up one revive in the current game, then stores the time string joined by '_' to the
        // previously stored count plus one, before reviving.
        GameManager.GetSingleton().game.adsReviveTime--;       
        FileData.SetAdsRevive(Global.GetTimeString() + "_" + (FileData.GetAdsRevive() + 1));
        UIManagerMain.GetSingleton().popupShare.ToRevive();
    }

    //广告播放完成
    public void SDKCallbackReward(int diamond)
    {
        ManagerDebug.Log("奖励事件 : "+diamond);
        UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(diamond, 2);
    }
    /// <summary>
    /// Works the same as the int overload after parsing; a non-numeric string throws
    /// FormatException.
    /// </summary>
    public void SDKCallbackReward(string diamond)
    {
        ManagerDebug.Log("奖励事件STR : "+diamond);
        UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(int.Parse(diamond), 2);
    }

    //弹框关闭时回调（视频/中插）
    public void SDKCallbackRefreshEnergy()
    {
        ManagerDebug.Log("SDKCALL BACK REFRESH ENERGY");
    }

    public void SDKCallCancelLoading()
    {
        PopupWait.getInstance().HideWait();
    }
    #endregion

    #region 游戏数据存储

    public void SDKCallbackSaveData()
    {
       FileData.SaveGameData();
    }
    #endregion
}
