/*
 * Builds the diamond shop list once and answers lookups on it. InitShop asks the SDK for a JSON
 * price list; if that cannot be parsed into entries, it falls back to the copy saved from the last
 * good load, or else to six built-in tiers. The other methods search listDiamond by id or by
 * amount, so InitShop must run first.
 */
using System.Collections.Generic;
using MiniJSONSelf;
using UnityEngine;

public class ShopCtrl : MonoBehaviour
{
    /// <summary>
    /// 钻石排列，从最小到最大
    /// </summary>
    public static List<ShopDiamond> listDiamond;
    /// <summary>
    /// PlayerPrefs key for the last price JSON that loaded without error.
    /// </summary>
    private static string DIAMOND_PRICE = "DIAMOND_PRICE";
    public static void InitShop()
    {
        // Repeat calls return at once, so the list is built only the first time.
        if (listDiamond != null) return;
        listDiamond = new List<ShopDiamond>();
        string priceJson = SDK.GetDiamondPrice();
        List<object> priceList = new List<object>();
        // Any exception inside the try, such as JSON that is not a list, a missing key or a count
        // that is not an integer, sends control to the fallback.
        try
        {
            priceList = Json.Deserialize(priceJson) as List<object>;
            for (int i = 0; i < priceList.Count; i++)
            {
                Dictionary<string, object> diamondArgs = priceList[i] as Dictionary<string, object>;
                listDiamond.Add(new ShopDiamond(
                   diamondArgs["id"].ToString()
                                                    , diamondArgs["iconName"].ToString()
                                                    , diamondArgs["name"].ToString()
                                                    , int.Parse(diamondArgs["count"].ToString())
                                                    , diamondArgs["price"].ToString()
                                                    , diamondArgs["desc"].ToString()
                       ));
            }          
            // Saved only after every entry has parsed, so the cache never holds JSON that failed
            // here.
            PlayerPrefs.SetString(DIAMOND_PRICE, priceJson);
        }
        catch
        {            
            ManagerDebug.Log("无效的JSON ");
            if (PlayerPrefs.HasKey(DIAMOND_PRICE))
            {
                priceJson = PlayerPrefs.GetString(DIAMOND_PRICE);
                priceList = Json.Deserialize(priceJson) as List<object>;
                for (int i = 0; i < priceList.Count; i++)
                {
                    Dictionary<string, object> diamondArgs = priceList[i] as Dictionary<string, object>;
                    listDiamond.Add(new ShopDiamond(
                        diamondArgs["id"].ToString()
                                                         , diamondArgs["iconName"].ToString()
                                                         , diamondArgs["name"].ToString()
                                                         , int.Parse(diamondArgs["count"].ToString())
                                                         , diamondArgs["price"].ToString()
                                                         , diamondArgs["desc"].ToString()
                            ));
                }
            }
            else
            {               
                listDiamond.Add(new ShopDiamond("1001", "diamond1", "钻石", 50, "0.99 $", "游戏内虚拟货币，基础价格不含活动赠送"));
                listDiamond.Add(new ShopDiamond("1002", "diamond2", "钻石", 260, "4.99 $", "游戏内虚拟货币，基础价格不含活动赠送"));
                listDiamond.Add(new ShopDiamond("1003", "diamond3", "钻石", 550, "9.99 $", "游戏内虚拟货币，基础价格不含活动赠送"));
                listDiamond.Add(new ShopDiamond("1004", "diamond4", "钻石", 1200, "19.99 $", "游戏内虚拟货币，基础价格不含活动赠送"));
                listDiamond.Add(new ShopDiamond("1005", "diamond5", "钻石", 3500, "49.99 $", "游戏内虚拟货币，基础价格不含活动赠送"));
                listDiamond.Add(new ShopDiamond("1006", "diamond6", "钻石", 9000, "99.99 $", "游戏内虚拟货币，基础价格不含活动赠送"));
            }
        }
    }
    public static void RewardAfterBuyDiamond(string id)
    {
        // Buying product 1002 also calls FileData.SetRoleList with "10".
        if (id == "1002")
        {
            FileData.SetRoleList("10");
        }
    }
    /// <summary>
    /// Linear search by id; returns 0 when no entry matches.
    /// </summary>
    public static int GetDiamondNumById(string id)
    {
        for (int i = 0; i < listDiamond.Count; i++)
        {
            if (id == listDiamond[i].id)
            {
                return listDiamond[i].count;
            }
        }
        return 0;
    }
    /// <summary>
    /// Relies on listDiamond running from smallest to largest: returns the first tier holding
    /// strictly more than stillNeed, or the largest tier if none does. With the built-in tiers, 300
    /// gives 1003, 260 also gives 1003 because 260 is not less than 260, and 10000 gives 1006. An
    /// empty list throws on the last line.
    /// </summary>
    public static string GetReviveDiamondID(int stillNeed)
    {
        for (int i = 0; i < listDiamond.Count; i++)
        {
            if (stillNeed < listDiamond[i].count)
            {
                return listDiamond[i].id;
            }
        }
        return listDiamond[listDiamond.Count - 1].id;
    }
}
public class ShopDiamond
{
    public string id;
    public string iconName;
    public string name;
    public int count;
    public string price;
    public string desc;
    public ShopDiamond(string id, string iconName, string name, int count, string price, string desc)
    {
        this.id = id;
        this.iconName = iconName;
        this.name = name;
        this.count = count;
        this.price = price;
        this.desc = desc;
    }
}
