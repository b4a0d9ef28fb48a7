// Stand-in of the phone's native SDK (sign-in, store, ads, friends, share, analytics): the Android
// activity that SDK.cs reaches through UnityPlayer.currentActivity. It answers the game as an Android
// plug-in does, with UnitySendMessage to "GameObject" (which holds SDKCallback), seen the next frame.
// The store answers unpaid: nothing is credited unless a test itself calls SetPaymentsComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class SdkActivity
{
    const string Receiver = "GameObject";
    public readonly string DeviceId = Environment.GetEnvironmentVariable("SDK_DEVICE_ID") ?? "02:00:00:00:00:00";
    readonly string[] friends = (Environment.GetEnvironmentVariable("SDK_FRIENDS") ?? string.Empty)
        .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    /// <summary>Every call the game made, as "name(args)": what the log shows.</summary>
    public readonly List<string> Calls = new List<string>();
    bool paymentsComplete;
    bool sendInfo;

    /// <summary>Registers a new activity as UnityPlayer.currentActivity.</summary>
    public static SdkActivity Install()
    {
        var activity = new SdkActivity();
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").SetStatic("currentActivity", new AndroidJavaObject(activity));
        return activity;
    }

    /// <summary>Only a test may call this: later payments succeed.</summary>
    public void SetPaymentsComplete(bool complete) { paymentsComplete = complete; }

    void Log(string call)
    {
        Calls.Add(call);
        Debug.Log("SDK: " + call);
    }

    static void Answer(string method, object message = null)
    {
        Engine.UnitySendMessage(Receiver, method, message is string s ? s : message == null ? null : JsonSerializer.Serialize(message));
    }

    static Dictionary<string, string> Identity(string platform, string sign, string userName)
    {
        return new Dictionary<string, string> { { "avatar", "" }, { "userName", userName }, { "sign", sign }, { "platform", platform }, { "userId", sign } };
    }

    Dictionary<string, string> Social(string platform) { return Identity(platform, platform + "-" + DeviceId, platform + " player"); }

    // Sign-in
    public void SDKGuestLogin() { Log("SDKGuestLogin()"); Answer("SDKCallbackSignIn", Identity("0", DeviceId, "")); }
    public void SDKFacebookLogin() { Log("SDKFacebookLogin()"); Answer("SDKCallbackSignIn", Social("Facebook")); }
    public void SDKTwitterLogin() { Log("SDKTwitterLogin()"); Answer("SDKCallbackSignIn", Social("Twitter")); }
    public void SDKBind(string userId) { Log("SDKBind(" + userId + ")"); Answer("SDKCallbackBind", Social("Facebook")); }
    public void SDKHasLogin(string id, string platform) { Log("SDKHasLogin(" + id + ", " + platform + ")"); }
    public string SDKGetMacAddress() { return DeviceId; }
    public string SDKVersion() { return "1.0.0"; }

    // Store
    public string SDKGetDiamondPrice()
    {
        int[] counts = { 60, 300, 650, 1400, 3800, 10000 };
        string[] prices = { "0.99 $", "4.99 $", "9.99 $", "19.99 $", "49.99 $", "99.99 $" };
        return JsonSerializer.Serialize(counts.Select((c, i) => new Dictionary<string, object>
        {
            { "id", (1001 + i).ToString() }, { "iconName", "diamond" + (i + 1) }, { "name", "Diamonds" },
            { "count", c }, { "price", prices[i] }, { "desc", c + " diamonds" },
        }));
    }
    public void SDKPay(string userId, string id)
    {
        Log("SDKPay(" + userId + ", " + id + ")");
        if (paymentsComplete) Answer("SDKCallbackPay", id);
        else Debug.Log("SDK: payment " + id + " not completed (nothing is charged here)");
    }

    // Ads
    public bool SDKHasAdsLoaded() { return true; }
    public void SDKAdsRevive() { Log("SDKAdsRevive()"); Answer("SDKCallbackAdsReviveFinished"); }
    public void SDKCallAdsBanner() { Log("SDKCallAdsBanner()"); }

    // Friends and share
    public void SDKFriend(string platform)
    {
        Log("SDKFriend(" + platform + ")");
        Answer("SDKCallbackFriend", new Dictionary<string, string[]> { { "ids", friends } });
    }
    public void SDKShare(string path) { Log("SDKShare(" + path + ")"); }

    // Analytics and the rest
    public void onTrackAction(string sign) { Log("onTrackAction(" + sign + ")"); }
    public void SDKOnPageStart(int page) { Log("SDKOnPageStart(" + page + ")"); }
    public void SDKOnPageEnd(int page) { Log("SDKOnPageEnd(" + page + ")"); }
    public void SDKDiamondOutput(int num, int means) { Log("SDKDiamondOutput(" + num + ", " + means + ")"); }
    public void SDKOnPurchase(int num, int means) { Log("SDKOnPurchase(" + num + ", " + means + ")"); }
    public void SDKOnCharacterUse(int roleId) { Log("SDKOnCharacterUse(" + roleId + ")"); }
    public void SDKShowMBCSign(string state) { Log("SDKShowMBCSign(" + state + ")"); }
    public void showMbcDialog() { Log("showMbcDialog()"); }
    public bool showSwitch() { return true; }
    public bool switchStatus() { return sendInfo; }
    public void changeStatus(bool status) { Log("changeStatus(" + status + ")"); sendInfo = status; }
}
