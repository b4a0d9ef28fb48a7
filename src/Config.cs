using System.Collections.Generic;
using UnityEngine;

public class ConfigData
{
    #region 游戏属性
    public static int tollGateSelectIndex = -1;
    //钻石奖励
    public static int gordCount;
    //一般模式
    public static NormalMode normalMode;
    //关卡模式
    public static TollGateMode[] tollGateModes;
    //城堡模式
    public static CastleMode[] castleModes;
    //主题
    public static Theme[] themes;
    //角色配置
    public static Character[] characters;
    public static LanguageText lanaguage;
    public static bool initShowWinAnim;
    //初始化所有配置
    public static void Init(Dictionary<string,object> args){
        gordCount = int.Parse(args["gordCount"].ToString());
        normalMode = new NormalMode(args["normalMode"] as Dictionary<string, object>);
        #region 
        List<object> list = args["tollGateMode"] as List<object>;
        tollGateModes = new TollGateMode[list.Count];
        for (int i = 0; i < list.Count; i++)
        {            
            tollGateModes[i] = new TollGateMode(list[i] as Dictionary<string, object>);
        }
        #endregion
        #region
        List<object> list1 = args["castleMode"] as List<object>;
        castleModes = new CastleMode[list1.Count];
        for (int i = 0; i < list1.Count; i++)
        {
            castleModes[i] = new CastleMode(list1[i] as Dictionary<string, object>);
        }
        #endregion
        #region 
        List<object> list2 = args["theme"] as List<object>;
        themes = new Theme[list2.Count];
        for (int i = 0; i < list2.Count; i++)
        {
            themes[i] = new Theme(list2[i] as Dictionary<string, object>);
        }
        #endregion
        #region 
        List<object> list3 = args["character"] as List<object>;
        characters = new Character[list3.Count];
        for (int i = 0; i < list3.Count; i++)
        {
            characters[i] = new Character(list3[i] as Dictionary<string, object>);
        }
        #endregion
        #region 
        ManagerDebug.Log("当前设备语言 : "+Application.systemLanguage);
        if (Application.systemLanguage == SystemLanguage.Arabic)
        {
            lanaguage = new LanguageText(args["languageArabic"] as Dictionary<string, object>,true);
        }
        else
        {
            lanaguage = new LanguageText(args["languageText"] as Dictionary<string, object>, false);
        }
        #endregion
    }
    #endregion
}

public class ThemeConfig
{
    
}

public class TollGateConfig
{
    
}
