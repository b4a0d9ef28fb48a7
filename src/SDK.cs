using UnityEngine;
using System.Runtime.InteropServices;

public class SDK : MonoBehaviour 
{
    [DllImport ("__Internal", EntryPoint = "SDKBind")]
    private static extern void SDKBind(string userid);
    [DllImport("__Internal", EntryPoint = "SDKFacebookLogin")]
    private static extern void SDKFacebookLogin();
    [DllImport("__Internal", EntryPoint = "SDKTwitterLogin")]
    private static extern void SDKTwitterLogin();
    [DllImport("__Internal", EntryPoint = "SDKGuestLogin")]
    private static extern void SDKGuestLogin();
    [DllImport("__Internal", EntryPoint = "SDKShare")]
    private static extern void SDKShare(string path);
    [DllImport("__Internal", EntryPoint = "SDKPay")]
    private static extern void SDKPay(string userid, string id);
    [DllImport("__Internal", EntryPoint = "SDKFriend")]
    private static extern void SDKFriend(string platform);
    [DllImport("__Internal", EntryPoint = "SDKAdsRevive")]
    private static extern void SDKAdsRevive();
    [DllImport("__Internal", EntryPoint = "SDKCallAdsBanner")]
    private static extern void SDKCallAdsBanner();
    [DllImport("__Internal", EntryPoint = "onTrackAction")]
    private static extern void onTrackAction(string sign);
    [DllImport("__Internal", EntryPoint = "SDKGetMacAddress")]
    private static extern string SDKGetMacAddress();
    [DllImport("__Internal", EntryPoint = "SDKVersion")]
    private static extern string SDKVersion();

    [DllImport("__Internal", EntryPoint = "SDKGetDiamondPrice")]
    private static extern string SDKGetDiamondPrice();
    [DllImport("__Internal", EntryPoint = "SDKHasAdsLoaded")]
    private static extern bool SDKHasAdsLoaded();
    [DllImport("__Internal", EntryPoint = "SDKShowMBCSign")]
    private static extern void SDKShowMBCSign(string state);

    [DllImport("__Internal", EntryPoint = "SDKOnPageStart")]
    private static extern void SDKOnPageStart(int page);
    [DllImport("__Internal", EntryPoint = "SDKOnPageEnd")]
    private static extern void SDKOnPageEnd(int page);
    [DllImport("__Internal", EntryPoint = "SDKDiamondOutput")]
    private static extern void SDKDiamondOutput(int num,int means);//num意义：num代表钻石数量，n>0代表增加钻石，n<0代表减少钻石
                                                                  //means:钻石变动原因 means=[1:购买金币,2:加载金币],
                                                              
    [DllImport("__Internal", EntryPoint = "SDKOnPurchase")]
    private static extern void SDKOnPurchase(int num,int means);//num意义：num代表钻石数量，n>0代表增加钻石，n<0代表减少钻石
                                                                //means:充值途径 means 0：IAP  1：Gift 2:其他
    [DllImport("__Internal", EntryPoint = "SDKOnCharacterUse")]
    private static extern void SDKOnCharacterUse(int roleId);

    [DllImport("__Internal", EntryPoint = "SDKHasLogin")]
    private static extern void SDKHasLogin(string id, string platform);

	public static void CallBind() 
	{
#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call ("SDKBind", FileData.dicGame[FileData.sdkUserId].ToString());
#else
		SDKBind(FileData.dicGame[FileData.sdkUserId].ToString());
#endif
    }

	public static void CallShare (string path) 
	{
#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call ("SDKShare", path);
#else
		SDKShare(path);
#endif
    }

	public static void CallPay (string id) 
	{
#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call ("SDKPay", FileData.dicGame[FileData.sdkUserId].ToString(), id);
#else
		SDKPay(FileData.dicGame[FileData.sdkUserId].ToString(), id);
#endif
    }
    public static void CallFriend()
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKFriend", Global.platform);
#else
		SDKFriend(Global.platform);
#endif
    }

    /// <summary>
    /// 赞助商Facebook登录
    /// </summary>
    public static void CallFacebookLogin () 
	{
#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call ("SDKFacebookLogin");
#else
		SDKFacebookLogin();
#endif
    }

    /// <summary>
    /// 赞助商Twitter登录
    /// </summary>
    public static void CallTwitterLogin()
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKTwitterLogin");
#else
		SDKTwitterLogin();
#endif
    }
    /// <summary>
    /// 赞助商游客登录
    /// </summary>
    public static void CallGuestLogin () 
	{
#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call ("SDKGuestLogin");
#else
		SDKGuestLogin();
#endif
    }

	public static void CallAdsRevive()
	{
#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call ("SDKAdsRevive");
#else
		SDKAdsRevive();
#endif
	}

    /// <summary>
    /// 显示广告
    /// </summary>
    public static void CallAdsBanner()
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKCallAdsBanner");
#else
		SDKCallAdsBanner();
#endif
    }

    /// <summary>
    /// MAC地址
    /// </summary>
    /// <returns>The MAC address.</returns>
    public static string GetMacAddress()
    {
        string result = string.Empty;
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            result = jo.Call<string>("SDKGetMacAddress");
#else
		result = SDKGetMacAddress();
#endif
        return result;
    }

    /// <summary>
    /// 游戏版本号
    /// </summary>
    /// <returns>The version.</returns>
    public static string GetVersion()
    {
        string result = string.Empty;
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            result = jo.Call<string>("SDKVersion");
#else
		result = SDKVersion();
#endif
        return result;
    }

    /// <summary>
    /// 动态钻石价格
    /// </summary>
    public static string GetDiamondPrice()
    {
        string result = string.Empty;
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            result = jo.Call<string>("SDKGetDiamondPrice");
#else
		result = SDKGetDiamondPrice();
#endif
        return result;
    }

    /// <summary>
    /// 判断是否加载广告成功
    /// </summary>
    public static bool HasAdsLoaded()
    {
        bool result = false;
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            result = jo.Call<bool>("SDKHasAdsLoaded");
#else
		result = SDKHasAdsLoaded();
#endif
        return result;
    }

    public static void OnTrackAction(string sign)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("onTrackAction", sign);
#else
		onTrackAction(sign);
#endif
    }

    public static void ShowMbcDialog()
    {
        #if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("showMbcDialog");    
        #else
        #endif
    }

    /// <summary>
    /// 展示开关，流量技巧
    /// </summary>
    public static bool ShowSwitch()
    {
        bool show = true;
        #if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            show = jo.Call<bool>("showSwitch");
        #else
        #endif
        return show;
    }
    /// <summary>
    /// 开关状态
    /// </summary>
    public static bool SwitchStatus()
    {
        bool status = false;
        #if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            status = jo.Call<bool>("switchStatus");
        #else
        #endif
        return status;
    }
    /// <summary>
    /// 开关状态
    /// </summary>
    public static bool ChangeStatus(bool show)
    {
        #if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("changeStatus",show);
        #else
        #endif
        return show;
    }
    /// <summary>
    /// 悬浮球点击开始游戏展示，点击展示，设置和pause时取消
    /// </summary>
    public static void ShowMBCSign(string state)
    {
        #if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKShowMBCSign", state);
        #else
        #endif
    }

    //-----------------------------统计SDK---------------------------
    /// <summary>
    /// 页面开始
    /// </summary>
    public static void OnPageStart(int page)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKOnPageStart", page);
#else
		SDKOnPageStart(page);
#endif
    }
    /// <summary>
    /// 页面结束
    /// </summary>
    public static void OnPageEnd(int page)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKOnPageEnd", page);
#else
		SDKOnPageEnd(page);
#endif
    }
    /// <summary>
    /// 以虚拟币支付方式来购买道具,即用钻石购买道具
    /// </summary>
    public static void DiamondOutput(int num, int means)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKDiamondOutput", num, means);
#else
		SDKDiamondOutput(num,means);
#endif
    }
    /// <summary>
    /// 充值统计
    /// </summary>
    public static void OnPurchase(int num, int means)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKOnPurchase", num, means);
#else
		SDKOnPurchase(num,means);
#endif
    }

    /// <summary>
    /// 记录角色，如果有4个角色，则会出现携带0～3
    /// </summary>
    public static void OnCharacterUse(int roleId)
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKOnCharacterUse", roleId);
#else
		SDKOnCharacterUse(roleId);
#endif
    }

    public static void CallSDKHasLogin()
    {
        string accountNum = "-1";
        if (FileData.dicAccount.ContainsKey(FileData.account))
        {
            accountNum = FileData.dicAccount[FileData.account].ToString();
        }
        string platformNum = "-1";
        if (FileData.dicAccount.ContainsKey(FileData.platform))
        {
            platformNum = FileData.dicAccount[FileData.platform].ToString();
        }

#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            jo.Call("SDKHasLogin", accountNum, platformNum);
#else
		SDKHasLogin(accountNum, platformNum);
#endif
    }
}
