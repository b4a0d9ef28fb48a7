using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The session: who is signed in and how, what the server and the SDK have said, and the time helpers.
/// </summary>
public static class Global
{
    public static string account = string.Empty;
    public static string userName = string.Empty;
    public static string headImgUrl = string.Empty;
    public static string platform = string.Empty;
    public static string uid = string.Empty;

    //绑定的帐号
    public static string bindAccount = string.Empty;
    public static string bindUserName = string.Empty;
    public static string bindHeadImgUrl = string.Empty;
    public static string bindPlatform = string.Empty;

    public static bool isLogin;
    public static bool localMode;
    public static bool hasLogout;

    //好友
    public static string jsonFriend = "{\"ids\":[]}";
    public static bool hasRequestFriendList;
    public static bool ifFirstRequestRankList = true;

    //服务器上的分数，-1 表示没有
    public static int serverScore0 = -1;
    public static int serverScore1 = -1;
    public static int serverScore2 = -1;
    public static float lastUpdateTime;

    //商店折扣，每个钻石包一项，100 表示不打折
    public static float[] onSale = new float[] { 100, 100, 100, 100, 100, 100 };
    public static bool isOnSale;

    public static List<string> listReceiveEnergy = new List<string>();
    public static string sharePath = string.Empty;
    public static Sprite spriteHeadImage;

    /// <summary>
    /// Unix time in seconds.
    /// </summary>
    public static long GetStampNow()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Today, e.g. "2026-12-13": what the once-a-day notices and the ad revives of the day compare.
    /// </summary>
    public static string GetTimeString()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Wraps index into 0..count-1, so -1 gives the last entry and count gives the first.
    /// </summary>
    public static int GetIndexInList(int index, int count)
    {
        return ((index % count) + count) % count;
    }

    public static void ClearGlobalAccount()
    {
        account = string.Empty;
        userName = string.Empty;
        headImgUrl = string.Empty;
        platform = string.Empty;
        uid = string.Empty;
    }
}
