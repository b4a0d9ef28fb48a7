/*
 * Talks to the game server over signed HTTP GET requests for login, friend rankings, account
 * binding, energy gifts, cloud save upload and download, discounts and ad settings, and caches
 * friends' head icons. Each public method fills a parameter dictionary, and CombineURL turns it
 * into a query string with an MD5 signature. A coroutine then sends the request and writes the
 * parsed result into Global, FileData or a UIManagerMain popup. URL is the one mutable base
 * address, and the login retry path switches it. Head icons live in the static dicUidToSprite,
 * shared by all instances and read by GetHeadByUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class Net : MonoBehaviour {
    
    /// <summary>
    /// URL is the base address every request uses. URLOrg and URLAnother are the two addresses the
    /// login retry moves it between.
    /// </summary>
    string URL = "http://game-server.example:4001/";
    string URLOrg = "http://game-server.example:4001/";
    string URLAnother = "http://game-server.example:4001/";

    /// <summary>
    /// Each method name is appended to URL as the request path.
    /// </summary>
    string methodLogin = "login";
    string methodRank = "friend_rank_list";
    string methodUpdateScore = "new_score";
    string methodBind = "bind_visitor";
    string methodSendEnergy = "energy_gift";
    string methodReceiveEnergy = "get_energy_gift";
    string methodUploadData = "Upload";
    string methodLoad = "Load";
    string methodDiscount = "discount";
    string methodAdvAbout = "adv";




    /// <summary>
    /// Holds the uids whose head icon download has been started. Entries are only ever added, so
    /// each uid is requested at most once per Net instance, even if its download failed.
    /// </summary>
    List<string> hasDoUID = new List<string>();


    Sprite defaultHeadIcon;

    /// <summary>
    /// Values are URL-encoded in the query but joined raw for the signature, in the same
    /// enumeration order. For example, {account: "a b", time: "5"} gives
    /// account=a+b&amp;time=5&amp;sc= followed by the hash of "a b5" plus MakeURL's suffix.
    /// Reordering the Add calls changes sc.
    /// </summary>
    private string CombineURL(string method, Dictionary<string, string> dic)
    {
        string url = string.Empty;
        string temp = string.Empty;

        foreach (KeyValuePair<string, string> pair in dic)
        {
            url += pair.Key + "=" + HttpUtility.UrlEncode(pair.Value) + "&";
        }

        foreach (KeyValuePair<string, string> pair in dic)
        {
            temp += pair.Value;
        }


        string sc = MakeURL(temp);
        url = URL + method + "?" + url + "sc=" + sc;

        return url;
    }



    public string MakeURL(string content)
    {
        // The signature is the MD5 of the joined values with a fixed suffix appended.
        content += "SIGNING_SALT_PLACEHOLDER";
        return MakeMD5(content);
    }

    public static string MakeMD5(string content)
    {
        MD5 md5 = MD5.Create();

        byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(content));

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            // Two lowercase hex digits per byte give a 32-character string.
            sb.Append(data[i].ToString("x2"));
        }

        return sb.ToString();
    }

    #region LoginClass

    public void Login()
    {
        // Local data for the account is read from FileData first, before and independent of the
        // server's answer.
        FileData.GetPlayerInfoByAccount(Global.account);

        Dictionary<string, string> dicLogin = new Dictionary<string, string>();

        Debug.LogWarning("URL2 : " + Global.headImgUrl);

        dicLogin.Add("account", Global.account);
        dicLogin.Add("time", Global.GetStampNow() + "");
        dicLogin.Add("nick", Global.userName);
        dicLogin.Add("img", Global.headImgUrl);
        dicLogin.Add("platform", Global.platform);

        // The mac parameter also carries the account.
        dicLogin.Add("mac", Global.account);


        string url = CombineURL(methodLogin, dicLogin);
        StartCoroutine(loginSync(url));
    }



    public IEnumerator loginSync(string url)
    {
        PopupWait.getInstance().ShowWait();
        ManagerDebug.Log("登录URL ：" + url);
        
        UnityWebRequest uwr = UnityWebRequest.Get(url);
        // Five-second timeout. A timeout reports as an error and takes the retry path below.
        uwr.timeout = 5;
        yield return uwr.SendWebRequest();

        PopupWait.getInstance().HideWait();
        if (uwr.error != null)
        {
            ManagerDebug.LogWarning("LOGIN ERROR");
            // On failure, the code switches to the alternate address and starts a fresh Login. If
            // it is already on the alternate, it goes back to the original. LoginFailed is
            // reported in both cases.
            if(URL != URLAnother)
            {
                ManagerDebug.Log("TRY ERROR !\n" + URL + "\nBegin Try : \n" + URLAnother);
                URL = URLAnother;
                Login();
            }else
            {
                URL = URLOrg;
            }
            UIManagerMain.GetSingleton().popupLogin.LoginFailed();
        }
        else if (uwr.responseCode == 200)
        {
            ManagerDebug.LogWarning("LOGIN OK BY MSG : " + uwr.downloadHandler.text);
            ManagerDebug.Log("登录消息返回 : " + uwr.downloadHandler.text);
            Dictionary<string, object> dic = MiniJSONSelf.Json.Deserialize(uwr.downloadHandler.text) as Dictionary<string, object>;
            // An errcode of "0" is success. Any other value is reported as a failed login.
            if (dic["errcode"].ToString() == "0")
            {
                //登录成功
                
                StartCoroutine(updateUserInfo());

                // The avatar download started just above runs alongside this code. The uid stored
                // here is what UploadData and LoadData send.
                Dictionary<string, object> dicData = dic["data"] as Dictionary<string, object>;
                Global.uid = dicData["Uid"].ToString();
                ManagerDebug.Log("获得了UID ：　" + Global.uid);
                Global.lastUpdateTime = float.Parse(dicData["last_update_time"].ToString());


                // Each per-mode score is optional, and an absent key leaves the Global value
                // unchanged. ieLoadData later resets all three to -1.
                if (dicData.ContainsKey("score_0"))
                {
                    Global.serverScore0 = int.Parse( dicData["score_0"].ToString());
                }

                if (dicData.ContainsKey("score_1"))
                {
                    Global.serverScore1 = int.Parse(dicData["score_1"].ToString());
                }
                if (dicData.ContainsKey("score_2"))
                {
                    Global.serverScore2 = int.Parse(dicData["score_2"].ToString());
                }
                UIManagerMain.GetSingleton().popupLogin.LoginSuccess();
            }
            else
            {
                //登录失败
                UIManagerMain.GetSingleton().popupLogin.LoginFailed();
            }
        }
        uwr.Dispose();
    }




    public IEnumerator updateUserInfo()
    {
        Sprite spriteHeadIcon = null;
        // With no url, or a failed download, both Global.spriteHeadImage and the menu receive
        // null.
        if (Global.headImgUrl != string.Empty && Global.headImgUrl != null)
        {
            ManagerDebug.Log("头像地址 : \n" + Global.headImgUrl);
            PopupWait.getInstance().ShowWait();
            WWW www = new WWW(Global.headImgUrl);

            yield return www;
            PopupWait.getInstance().HideWait();
            if (www.error == null)
            {
                // 100 pixels per unit with a centred pivot.
                spriteHeadIcon = Sprite.Create(www.texture, new Rect(Vector2.zero, new Vector2(www.texture.width, www.texture.height)), new Vector2(0.5f, 0.5f), 100);
            }
        }

        Global.spriteHeadImage = spriteHeadIcon;

        UIManagerMain.GetSingleton().popupMenu.SetSignInInfo(Global.userName, spriteHeadIcon);
    }

    #endregion

    #region RankClass

    public void UpdateScore(int score, int type)
    {

        ManagerDebug.Log("update Score");
        // Scores are only sent once logged in. A successful upload then refreshes all three rank
        // lists.
        if (!Global.isLogin)
        {
            ManagerDebug.Log("没有登录，不能上传分数");
            return;
        }

        Dictionary<string, string> dicScore = new Dictionary<string, string>();

        dicScore.Add("platform", Global.platform);
        dicScore.Add("account", Global.account);
        dicScore.Add("score", score.ToString());
        dicScore.Add("type", type.ToString());
        dicScore.Add("time", Global.GetStampNow() + "");

        StartCoroutine(updateScoreSync(CombineURL(methodUpdateScore, dicScore)));
    }

    /// <summary>
    /// The rank refresh only follows a successful upload. A failed upload is just logged.
    /// </summary>
    public IEnumerator updateScoreSync(string url)
    {
        ManagerDebug.Log(url);
        WWW www = new WWW(url);

        yield return www;
        if (www.error == null)
        {
            if (www.isDone)
            {
                ManagerDebug.Log(www.text);
                GetAllRankList();
            }

        }
        else
        {
            ManagerDebug.Log(www.error);
        }
    }

    public void GetAllRankList()
    {
        // GetRankList reads popupRank.scoreType for its type parameter, so it is set before each
        // call. The URL is built synchronously inside GetRankList, so each request carries its own
        // mode. Afterwards the selection returns to mode 1.
        for (int i = 0; i < 3; i++)
        {
            UIManagerMain.GetSingleton().popupRank.scoreType = i;
            GetRankList(false, i);
        }
        UIManagerMain.GetSingleton().popupRank.scoreType = 1;
    }

    // 获得排名是否直接显示出来
    public void GetRankList(bool isShow,int type)
    {
        Dictionary<string, string> dicRankList = new Dictionary<string, string>();
        dicRankList.Add("platform", Global.platform);
        dicRankList.Add("account", Global.account);
        dicRankList.Add("type", UIManagerMain.GetSingleton().popupRank.scoreType.ToString());
        // lst carries the friend list as JSON from Global.jsonFriend.
        dicRankList.Add("lst", Global.jsonFriend);
        dicRankList.Add("time", Global.GetStampNow() + "");

        StartCoroutine(LoadRank(CombineURL(methodRank, dicRankList), type));
    }

    /// <summary>
    /// Shows the wait popup during the request. A failed download leaves the rank data unchanged.
    /// </summary>
    IEnumerator LoadRank(string url, int type)
    {
        ManagerDebug.Log("请求排行榜信息 url : \n" + url);
        PopupWait.getInstance().ShowWait();
        WWW www = new WWW(url);

        yield return www;
        PopupWait.getInstance().HideWait();
        if (www.isDone)
        {
            if (www.error == null)
            {
                ManagerDebug.Log("排行榜信息 :  " + www.text);
                // The type passed to LoadRank decides which list InitRankInfo fills.
                UIManagerMain.GetSingleton().popupRank.InitRankInfo(type, www.text);
            }
        }
        www.Dispose();
        www = null;
        // Releases assets no longer referenced after each rank load.
        Resources.UnloadUnusedAssets();
    }

    #endregion

    #region BindAccount

    public void Bind()
    {
        Dictionary<string, string> dicBind = new Dictionary<string, string>();

        // The identity fields come from the bind values, while mac carries the current account,
        // which links the two.
        dicBind.Add("account", Global.bindAccount);
        dicBind.Add("time", Global.GetStampNow() + "");
        dicBind.Add("nick", Global.bindUserName);
        dicBind.Add("img", Global.bindHeadImgUrl);
        dicBind.Add("platform", Global.bindPlatform);

        dicBind.Add("mac", Global.account);


        string url = CombineURL(methodBind, dicBind);

        StartCoroutine(ieBind(url));
    }

    public IEnumerator ieBind(string url)
    {
        ManagerDebug.Log("bind url :\n" + url);

        PopupWait.getInstance().ShowWait();
        WWW www = new WWW(url);

        yield return www;

        PopupWait.getInstance().HideWait();

        if (www.error != null)
        {
            PopupCommon.GetSingleton().ShowView("Bind Error!", false, null, false, true);
        }
        else
        {
            ManagerDebug.Log(www.text);
            Dictionary<string, object> dic = MiniJSONSelf.Json.Deserialize(www.text) as Dictionary<string, object>;
            // errcode 0 moves local data from the current account to the bound one, saves it as
            // the login account, replaces the Global identity and reloads the avatar. Codes 1 and
            // 2 show a message. Any other code does nothing.
            if (dic["errcode"].ToString() == "0")
            {
                //数据迁移

                FileData.BindPlayerInfo(Global.account, Global.bindAccount);
                FileData.WriteLoginAccount(Global.bindAccount, Global.bindUserName, Global.bindHeadImgUrl, Global.bindPlatform);

                Global.account = Global.bindAccount;
                Global.userName = Global.bindUserName;
                Global.headImgUrl = Global.bindHeadImgUrl;
                Global.platform = Global.bindPlatform;


                StartCoroutine(updateUserInfo());
            }
            else if (dic["errcode"].ToString() == "1")
            {
                PopupCommon.GetSingleton().ShowView(ConfigData.language.wordAccountHasAlreadyExisted,false,null,false,true);
            }
            else if (dic["errcode"].ToString() == "2")
            {
                PopupCommon.GetSingleton().ShowView(ConfigData.language.wordAccountBindingFailed, false, null, false, true);
            }
        }
    }

    #endregion

    #region EnergyClass

    /// <summary>
    /// Sends a gift from myUID to targetUID. The reply is only logged.
    /// </summary>
    public void SendEnergy(string myUID, string targetUID)
    {
        Dictionary<string, string> dicSend = new Dictionary<string, string>();
        dicSend.Add("platform", Global.platform);
        dicSend.Add("time", Global.GetStampNow() + "");
        dicSend.Add("acc_from", myUID);
        dicSend.Add("acc_to", targetUID);


        string url = CombineURL(methodSendEnergy, dicSend);

        StartCoroutine(ieSendEnergy(url));
    }

    IEnumerator ieSendEnergy(string url)
    {
        ManagerDebug.Log("赠送体力URL  : " + url);

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            ManagerDebug.Log("赠送成功 : " + www.text);
        }
    }

    public void ReceiveEnergy(string targetUID)
    {
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("platform", Global.platform);
        dicSend.Add("time", Global.GetStampNow() + "");
        // Asks for the gifts waiting for targetUID.
        dicSend.Add("Uid", targetUID);


        string url = CombineURL(methodReceiveEnergy, dicSend);

        StartCoroutine(ieReceiveEnergy(url));
    }

    IEnumerator ieReceiveEnergy(string url)
    {
        ManagerDebug.Log("接受体力URL  : " + url);

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            ManagerDebug.Log("好友体力消息 : " + www.text);
            Dictionary<string, object> dic = MiniJSONSelf.Json.Deserialize(www.text) as Dictionary<string, object>;
            // Each entry's acc_from is collected and handed to FileData. The mail popup is
            // refreshed even when the list is empty.
            List<object> list = dic["data"] as List<object>;
            if (list.Count != 0)
            {
                List<object> lstFrom = new List<object>();
                for (int i = 0; i < list.Count; i++)
                {
                    Dictionary<string, object> dicData = list[i] as Dictionary<string, object>;
                    lstFrom.Add(dicData["acc_from"]);
                }

                FileData.SetReceiveEnergyList(lstFrom);
            }

            UIManagerMain.GetSingleton().popupMail.InitData();
        }
    }

    #endregion

    #region GameDataClass

    public void UploadData()
    {
        if (!Global.isLogin)
            return;

        Dictionary<string, string> dicUpload = new Dictionary<string, string>();
        dicUpload.Add("platform", Global.platform);
        dicUpload.Add("Uid", Global.uid);
        dicUpload.Add("time", Global.GetStampNow() + "");
        // The whole save dictionary goes into the query string as JSON wrapped in literal quotes,
        // and the signature covers it like any other value.
        dicUpload.Add("data", "\"" + MiniJSONSelf.Json.Serialize(FileData.dicGame )+ "\"");

        ManagerDebug.Log("upload  :  " + MiniJSONSelf.Json.Serialize(FileData.dicGame));
        // diamond is also sent on its own, read from the same save dictionary.
        dicUpload.Add("diamond", FileData.dicGame[FileData.diamond].ToString());

        string url = CombineURL(methodUploadData, dicUpload);

        StartCoroutine(ieUploadData(url));
    }

    IEnumerator ieUploadData(string url)
    {
        ManagerDebug.Log("上传连接  ： " + url);

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            ManagerDebug.Log(www.text);
        }
    }

    public void LoadData()
    {
        Dictionary<string, string> dicLoadData = new Dictionary<string, string>();
        dicLoadData.Add("platform", Global.platform);
        dicLoadData.Add("Uid", Global.uid);
        dicLoadData.Add("time", Global.GetStampNow() + "");

        string url = CombineURL(methodLoad, dicLoadData);

        StartCoroutine(ieLoadData(url));
        // StartCoroutine runs the coroutine up to its first yield, the download, so this ShowWait
        // happens before the HideWait that follows the reply.
        PopupWait.getInstance().ShowWait();
    }

    IEnumerator ieLoadData(string url)
    {
        ManagerDebug.Log("请求玩家游戏数据URL ： " + url);

        WWW www = new WWW(url);
        yield return www;
        PopupWait.getInstance().HideWait();
        if (www.error == null)
        {
            // Turns escaped quotes into plain ones and removes empty quote pairs, so a JSON value
            // sent as a quoted string can be read as an object under data.
            string str = www.text.Replace("\\\"", "\"").Replace("\"\"",string.Empty);
            ManagerDebug.Log("服务器玩家游戏数据 : " + str);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            try
            {
                dic = MiniJSONSelf.Json.Deserialize(str) as Dictionary<string, object>;
            }
            catch
            {
                ManagerDebug.Log("JSON  解析失败");
            }


            // A server error falls back to the local data for the account.
            if(dic["errcode"].ToString()!="0")
            {
                FileData.GetPlayerInfoByAccount(Global.account);
            }
            else
            {
                Dictionary<string, object> dicServer = dic["data"] as Dictionary<string, object>;
                if (dicServer.ContainsKey(FileData.time))
                {
                    
                    long serverTime = long.Parse(dicServer[FileData.time].ToString());
                    long localTime = long.Parse( FileData.dicGame[FileData.time].ToString());
                    ManagerDebug.Log("SERVER TIME : " + serverTime + "     LOCAL TIME : " + localTime);
                    // The newer timestamp wins. A server time of 1700 against a local 1650
                    // replaces the local save and refreshes the main hall. An older or equal
                    // server time keeps the local save.
                    if (  serverTime > localTime  )
                    {
                        ManagerDebug.Log("服务器高");
                        FileData.SetDicGame(dicServer);
                        UIManagerMain.GetSingleton().mainHall.UpdateAllMainHallData();
                    } else if (  serverTime < localTime  )
                    {
                        ManagerDebug.Log("本地版本高");
                    }
                    else
                    {
                        ManagerDebug.Log("版本一致");
                    }
                    if(Global.serverScore0 == 0)
                    {
                        FileData.SetScore(0,Global.serverScore0);
                    }
                    if (Global.serverScore1 == 0)
                    {
                        FileData.SetScore(1, Global.serverScore1);
                    }
                    if (Global.serverScore2 == 0)
                    {
                        FileData.SetScore(2, Global.serverScore2);
                    }

                    // The server scores are reset to -1 once used, and the theme reloads whichever
                    // save was kept.
                    Global.serverScore0 = Global.serverScore1 = Global.serverScore2 = -1;
                    GameManager.GetSingleton().LoadTheme();
                }
                else
                {
                    // Without a time key the server holds no save, so local data is used.
                    ManagerDebug.Log("服务器没有历史数据");
                    FileData.GetPlayerInfoByAccount(Global.account);
                }
                
            }
            
        }
        PopupWait.getInstance().HideWait();
    }

    #endregion

    #region ShopClass

    public void GetOnSaleInfo()
    {
        Dictionary<string, string> dicShop = new Dictionary<string, string>();
        dicShop.Add("platform", Global.platform);
        dicShop.Add("time", Global.GetStampNow() + "");

        string url = CombineURL(methodDiscount, dicShop);

        StartCoroutine(ieGetOnSaleInfo(url));
    }

    IEnumerator ieGetOnSaleInfo(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            ManagerDebug.Log(" 打折信息 : " + www.text);
            Dictionary<string, object> dic = MiniJSONSelf.Json.Deserialize(www.text) as Dictionary<string, object>;
            if(dic.ContainsKey("discounts"))
            {
                ManagerDebug.Log("折扣数组 : " + dic["discounts"].ToString()) ;
                // The discount text is stripped of brackets and split on commas, so [100,80] gives
                // 100 and 80, stored by index in Global.onSale.
                string str = dic["discounts"].ToString();

                //移除[ 、］
                str = str.Replace("[", string.Empty).Replace("]", string.Empty);
                ManagerDebug.Log(str);

                //以逗号分隔数组
                string[] array = str.Split(',');
                for (int i = 0; i < array.Length; i++)
                {
                    ManagerDebug.Log(array[i]);
                    Global.onSale[i] = float.Parse(  array[i]);
                }

                bool isOnSale = false;
                //判断是否有打折
                for (int i = 0; i < Global.onSale.Length; i++)
                {
                    ManagerDebug.Log("price : " + Global.onSale[i]);
                    // 100 means no discount. Any other value marks a sale, which lights the shop
                    // badge and opens the sale popup.
                    if ( Global.onSale[i] != 100)
                    {
                        isOnSale = true;
                        break;
                    }
                }

                Global.isOnSale = isOnSale;
                //有打折
                if ( isOnSale)
                {
                    UIManagerMain.GetSingleton().mainHall.ShowShopPoint();
                    UIManagerMain.GetSingleton().popupOnSale.ShowView(false);
                }


            }else
            {
                ManagerDebug.Log("没有折扣");
            }
        }
        else
        {
            ManagerDebug.Log("打折信息错误 : " + www.error);
        }

        yield return null;
    }

    #endregion

    #region AdsAbout

    public void GetAdsAbout()
    {
        Dictionary<string, string> dicAds = new Dictionary<string, string>();
        dicAds.Add("platform", Global.platform);
        dicAds.Add("time", Global.GetStampNow() + "");
        string url = CombineURL(methodAdvAbout, dicAds);
        StartCoroutine(ieGetAdsAbout(url));
    }

    IEnumerator ieGetAdsAbout(string url)
    {

        WWW www = new WWW(url);
        yield return www;
        if(www.error != null)
        {
            ManagerDebug.Log("获取广告信息错误  ：" + www.error);
        }
        else
        {
            Dictionary<string, object> dic = MiniJSONSelf.Json.Deserialize(www.text) as Dictionary<string, object>;
            // Both keys must be present. The ad type and maximum count are then parsed as ints and
            // passed to popupShare.
            if(dic.ContainsKey("inerType") && dic.ContainsKey("inerTotal"))
            {
                int adsType = int.Parse( dic["inerType"].ToString() );
                int adsMaxTimes = int.Parse(dic["inerTotal"].ToString());
                ManagerDebug.Log("广告类型 : " + adsType);
                ManagerDebug.Log("最大复活次数 " + adsMaxTimes);
                UIManagerMain.GetSingleton().popupShare.SetAdsAbout(adsType,adsMaxTimes);
            }
        }
        yield return null;
    }
    #endregion


    #region Others

    /// <summary>
    /// Starts one download per uid that has no cached sprite or a cached null. Null or empty lists
    /// are skipped, and so are uids already requested.
    /// </summary>
    public void LoadUserHeadIcon(List<RankInfo>[] arrListRankInfo)
    {
        for (int j = 0; j < arrListRankInfo.Length; j++)
        {
            if (arrListRankInfo[j] != null)
            {
                if (arrListRankInfo[j].Count > 0)
                {
                    List<RankInfo> list = arrListRankInfo[j];
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (!dicUidToSprite.ContainsKey(list[i].uid) || dicUidToSprite[list[i].uid] == null)
                        {
                            if (!hasDoUID.Contains(list[i].uid))
                            {
                                StartCoroutine(ieLoadUserHeadIcon(list[i].uid, list[i].headUrl));
                                hasDoUID.Add(list[i].uid);
                            }

                        }
                    }
                }
            }
        }
        
    }
    
    IEnumerator ieLoadUserHeadIcon(string uid, string url)
    {
        ManagerDebug.Log("开始加载用户头像 : " + uid + "\n->" + url);
        
        // An empty url caches null, so GetHeadByUID returns the default icon for that uid.
        if(string.IsNullOrEmpty(url))
        {
            dicUidToSprite[uid] = null;
        }else
        {

            using (UnityWebRequest www = UnityWebRequest.Get(url))
            {
                // Only network errors count as failures here. An HTTP error response still goes on
                // to image decoding.
                www.chunkedTransfer = false;
                yield return www.SendWebRequest();
                if (www.isNetworkError)
                {
                    ManagerDebug.Log("netError : " + www.isNetworkError);
                    ManagerDebug.Log("httpError : " + www.isHttpError);
                    ManagerDebug.Log("text : " + www.downloadHandler.text);
                    ManagerDebug.Log("加载头像失败 : " + www.error + "->" + url + "\n" + www.responseCode + "\n" + www.useHttpContinue);
                    dicUidToSprite[uid] = null;
                }
                else
                {
                    ManagerDebug.Log("加载头像成功 ->  " + url);
                    byte[] result = www.downloadHandler.data;
                    
                    // The texture starts at 8 by 8. If it is still that size after LoadImage, it
                    // is treated as no image and null is cached, which also discards a real 8 by 8
                    // picture.
                    Texture2D texture = new Texture2D(8, 8);
                    texture.LoadImage(result);

                    Sprite sprite;
                    if (texture.width == 8 && texture.height == 8)
                    {
                        sprite = null;
                    }
                    else
                    {
                        sprite = Sprite.Create(texture, new Rect(0, 0,texture.width,texture.height), new Vector2(0.5f, 0.5f));
                    }

                    dicUidToSprite[uid] = sprite;

                }
            }
        }
        yield return null;
    }
    /// <summary>
    /// The cache is static, so every Net instance and every GetHeadByUID caller share one cache
    /// keyed by uid.
    /// </summary>
    private static Dictionary<string, Sprite> dicUidToSprite = new Dictionary<string, Sprite>();


    /// <summary>
    /// Returns the cached sprite. If the uid is unknown or cached as null, it returns the rank_head
    /// resource instead, loaded once on first need.
    /// </summary>
    public  Sprite   GetHeadByUID(string uid)
    {

        Sprite sprite = null;
        if (dicUidToSprite.ContainsKey(uid))
        {
            sprite = dicUidToSprite[uid];
        }

        if (sprite == null)
        {
            if (defaultHeadIcon == null)
            {
                defaultHeadIcon = Resources.Load<Sprite>("UI/rank_head");
            }
            sprite = defaultHeadIcon;
        }

        return sprite;
    }

      
   #endregion
}
