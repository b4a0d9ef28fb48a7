using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The signed-in account and each account's game data, kept in files under
/// Application.persistentDataPath; the game data is written encoded with Secret.
/// </summary>
public static class FileData
{
    //帐号
    public const string account = "account";
    public const string username = "username";
    public const string headurl = "headurl";
    public const string platform = "platform";

    //游戏数据
    public const string diamond = "diamond";
    public const string time = "time";
    public const string sdkUserId = "sdkUserId";
    public const string receiveEnergyList = "receiveEnergyList";
    const string score = "score";
    const string historyScore = "historyScore";
    const string selectTheme = "selectTheme";
    const string characterType = "characterType";
    const string energy = "energy";
    const string energyLastTime = "energyLastTime";
    const string energyUnlimitTime = "energyUnlimitTime";
    const string roleList = "roleList";
    const string adsRevive = "adsRevive";

    const int MAX_ENERGY = 10;
    const int UNLIMIT_SECONDS = 2 * 3600;

    public static Dictionary<string, object> dicAccount = NewAccount(string.Empty, string.Empty, string.Empty, string.Empty);
    public static Dictionary<string, object> dicGame = NewGame();

    // The account whose data dicGame holds.
    static string gameAccount = string.Empty;

    static Dictionary<string, object> NewAccount(string acc, string name, string head, string plat)
    {
        return new Dictionary<string, object> { { account, acc }, { username, name }, { headurl, head }, { platform, plat } };
    }

    // No value is an empty string: Net.ieLoadData unpacks the uploaded copy by dropping every "".
    static Dictionary<string, object> NewGame()
    {
        return new Dictionary<string, object>
        {
            { diamond, 0 }, { time, 0L }, { sdkUserId, "0" }, { receiveEnergyList, new List<object>() },
            { score + 0, 0 }, { score + 1, 0 }, { score + 2, 0 },
            { historyScore + 0, 0 }, { historyScore + 1, 0 }, { historyScore + 2, 0 },
            { selectTheme, 0 }, { characterType, 0 },
            { energy, MAX_ENERGY }, { energyLastTime, 0L }, { energyUnlimitTime, 0L },
            { roleList, new List<object>() },
        };
    }

    static string AccountFile()
    {
        return Path.Combine(Application.persistentDataPath, "account.json");
    }

    static string GameFile(string acc)
    {
        return Path.Combine(Application.persistentDataPath, "game_" + Uri.EscapeDataString(acc) + ".dat");
    }

    #region 帐号

    /// <summary>
    /// Loads the saved account (every key present, empty for none) and, when the session has no
    /// account yet, restores it into Global.
    /// </summary>
    public static Dictionary<string, object> GetLoginAccount()
    {
        dicAccount = NewAccount(string.Empty, string.Empty, string.Empty, string.Empty);
        if (File.Exists(AccountFile()))
        {
            var saved = MiniJSONSelf.Json.Deserialize(File.ReadAllText(AccountFile())) as Dictionary<string, object>;
            if (saved != null)
            {
                foreach (var pair in saved)
                {
                    dicAccount[pair.Key] = pair.Value ?? string.Empty;
                }
            }
        }
        if (string.IsNullOrEmpty(Global.account))
        {
            Global.account = dicAccount[account].ToString();
            Global.userName = dicAccount[username].ToString();
            Global.headImgUrl = dicAccount[headurl].ToString();
            Global.platform = dicAccount[platform].ToString();
        }
        return dicAccount;
    }

    public static void WriteLoginAccount(string acc, string name, string head, string plat)
    {
        dicAccount = NewAccount(acc ?? string.Empty, name ?? string.Empty, head ?? string.Empty, plat ?? string.Empty);
        File.WriteAllText(AccountFile(), MiniJSONSelf.Json.Serialize(dicAccount));
    }

    #endregion

    #region 游戏数据

    /// <summary>
    /// Loads an account's data; a new account gets the defaults. The SDK user id that the sign-in
    /// has just set is kept.
    /// </summary>
    public static void GetPlayerInfoByAccount(string acc)
    {
        object sdkId = dicGame[sdkUserId];
        gameAccount = acc ?? string.Empty;
        dicGame = NewGame();
        string file = GameFile(gameAccount);
        if (File.Exists(file))
        {
            var saved = MiniJSONSelf.Json.Deserialize(Secret.Decode(File.ReadAllText(file))) as Dictionary<string, object>;
            if (saved != null)
            {
                foreach (var pair in saved)
                {
                    dicGame[pair.Key] = pair.Value;
                }
            }
        }
        if (sdkId.ToString() != "0")
        {
            dicGame[sdkUserId] = sdkId;
        }
    }

    // Written under the signed-in account, or the loaded one before anyone has signed in.
    static void WriteGame()
    {
        string acc = dicAccount[account].ToString();
        WriteGame(string.IsNullOrEmpty(acc) ? gameAccount : acc);
    }

    static void WriteGame(string acc)
    {
        File.WriteAllText(GameFile(acc), Secret.Encode(MiniJSONSelf.Json.Serialize(dicGame)));
    }

    /// <summary>
    /// Stamps the time, writes, and hands the data to the server.
    /// </summary>
    public static void SaveGameData()
    {
        dicGame[time] = Global.GetStampNow();
        WriteGame();
        Net net = UnityEngine.Object.FindObjectOfType<Net>();
        if (net != null)
        {
            net.UploadData();
        }
    }

    /// <summary>
    /// Takes the server's copy of the data.
    /// </summary>
    public static void SetDicGame(Dictionary<string, object> dic)
    {
        foreach (var pair in dic)
        {
            dicGame[pair.Key] = pair.Value;
        }
        WriteGame();
    }

    /// <summary>
    /// Gives the new account the data of the old one, which is the one signed in.
    /// </summary>
    public static void BindPlayerInfo(string oldAccount, string newAccount)
    {
        ManagerDebug.Log("bind " + oldAccount + " -> " + newAccount);
        gameAccount = newAccount;
        WriteGame(newAccount);
    }

    static long GetLong(string key)
    {
        return long.Parse(dicGame[key].ToString());
    }

    static void Set(string key, object value)
    {
        dicGame[key] = value;
        WriteGame();
    }

    public static int GetDiamond()
    {
        return (int)GetLong(diamond);
    }

    public static void AddDiamond(int num)
    {
        Set(diamond, GetDiamond() + num);
    }

    /// <summary>
    /// The mode's current best; the server can reset it (Net.ieLoadData).
    /// </summary>
    public static int GetScore(int type)
    {
        return (int)GetLong(score + type);
    }

    /// <summary>
    /// The mode's best ever, which SetScore never lowers.
    /// </summary>
    public static int GetHistoryScore(int type)
    {
        return (int)GetLong(historyScore + type);
    }

    public static void SetScore(int type, int value)
    {
        dicGame[score + type] = value;
        if (value > GetHistoryScore(type))
        {
            dicGame[historyScore + type] = value;
        }
        WriteGame();
    }

    public static int GetSelectTheme()
    {
        return (int)GetLong(selectTheme);
    }

    public static void SetSelectTheme(int theme)
    {
        Set(selectTheme, theme);
    }

    public static int GetCharacterType()
    {
        return (int)GetLong(characterType);
    }

    public static void SetCharacterType(int type)
    {
        Set(characterType, type);
    }

    public static int GetEnergy()
    {
        return (int)GetLong(energy);
    }

    public static void SetEnergy(int value)
    {
        Set(energy, value);
    }

    public static long GetEnergyLastTime()
    {
        return GetLong(energyLastTime);
    }

    public static void SetEnergyLastTime(long value)
    {
        Set(energyLastTime, value);
    }

    /// <summary>
    /// When the unlimited energy ends, in Unix seconds.
    /// </summary>
    public static long GetEnergyUnlimitTime()
    {
        return GetLong(energyUnlimitTime);
    }

    /// <summary>
    /// Two hours more: from now, or from the end of a period still running.
    /// </summary>
    public static void AddEnergyUnlimitTime()
    {
        Set(energyUnlimitTime, Math.Max(Global.GetStampNow(), GetEnergyUnlimitTime()) + UNLIMIT_SECONDS);
    }

    public static bool hasBuyRole(string id)
    {
        return ((List<object>)dicGame[roleList]).Exists(r => r.ToString() == id);
    }

    public static void SetRoleList(string id)
    {
        if (!hasBuyRole(id))
        {
            ((List<object>)dicGame[roleList]).Add(id);
        }
        WriteGame();
    }

    /// <summary>
    /// Adds the senders of new gifts to the ones not yet accepted.
    /// </summary>
    public static void SetReceiveEnergyList(List<object> list)
    {
        var saved = (List<object>)dicGame[receiveEnergyList];
        foreach (object uid in list)
        {
            if (!saved.Exists(s => s.ToString() == uid.ToString()))
            {
                saved.Add(uid.ToString());
            }
        }
        WriteGame();
    }

    public static void RemoveFromReceiveEnergyList(string uid)
    {
        ((List<object>)dicGame[receiveEnergyList]).RemoveAll(s => s.ToString() == uid);
        WriteGame();
    }

    /// <summary>
    /// Today's ad revives, from the "day_count" string that SetAdsRevive stores.
    /// </summary>
    public static int GetAdsRevive()
    {
        object value;
        if (!dicGame.TryGetValue(adsRevive, out value))
        {
            return 0;
        }
        string[] parts = value.ToString().Split('_');
        return parts.Length == 2 && parts[0] == Global.GetTimeString() ? int.Parse(parts[1]) : 0;
    }

    public static void SetAdsRevive(string dayCount)
    {
        Set(adsRevive, dayCount);
    }

    #endregion
}
