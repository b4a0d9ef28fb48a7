/*
 * Holds the game's configuration in static fields and fills them from a parsed data dictionary.
 * Init reads a diamond count, the normal-mode settings, arrays of level modes, castle modes,
 * themes and characters, and a language table chosen by the device language. Each list entry is
 * passed as a dictionary to the constructor of its type.
 */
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
    public static LanguageText language;
    public static bool initShowWinAnim;
    //初始化所有配置
    public static void Init(Dictionary<string,object> args){
        // Calling ToString and then int.Parse accepts the count whether it arrived as a number or
        // as a string.
        gordCount = int.Parse(args["gordCount"].ToString());
        normalMode = new NormalMode(args["normalMode"] as Dictionary<string, object>);
        #region 
        List<object> tollGateModeList = args["tollGateMode"] as List<object>;
        tollGateModes = new TollGateMode[tollGateModeList.Count];
        for (int i = 0; i < tollGateModeList.Count; i++)
        {            
            tollGateModes[i] = new TollGateMode(tollGateModeList[i] as Dictionary<string, object>);
        }
        #endregion
        #region
        List<object> castleModeList = args["castleMode"] as List<object>;
        castleModes = new CastleMode[castleModeList.Count];
        for (int i = 0; i < castleModeList.Count; i++)
        {
            castleModes[i] = new CastleMode(castleModeList[i] as Dictionary<string, object>);
        }
        #endregion
        #region 
        List<object> themeList = args["theme"] as List<object>;
        themes = new Theme[themeList.Count];
        for (int i = 0; i < themeList.Count; i++)
        {
            themes[i] = new Theme(themeList[i] as Dictionary<string, object>);
        }
        #endregion
        #region 
        List<object> characterList = args["character"] as List<object>;
        characters = new Character[characterList.Count];
        for (int i = 0; i < characterList.Count; i++)
        {
            characters[i] = new Character(characterList[i] as Dictionary<string, object>);
        }
        #endregion
        #region 
        ManagerDebug.Log("当前设备语言 : "+Application.systemLanguage);
        // Arabic devices get the languageArabic table with the flag set to true; every other
        // language uses languageText with false.
        if (Application.systemLanguage == SystemLanguage.Arabic)
        {
            language = new LanguageText(args["languageArabic"] as Dictionary<string, object>,true);
        }
        else
        {
            language = new LanguageText(args["languageText"] as Dictionary<string, object>, false);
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
