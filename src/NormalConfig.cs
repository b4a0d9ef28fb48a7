/*
 * Turns parsed configuration dictionaries into typed game settings: adventure modes with their
 * stage models and cubes, themes with lighting colors, and toll-gate modes with their stages. Each
 * constructor reads fixed keys through the indexer and parses numbers with int.Parse or
 * float.Parse. Nested lists are handed element by element to the child type's constructor, so a
 * NormalMode builds NormalTollGateModel objects that build NormalCube objects, and a TollGateMode
 * builds TollGate objects. A missing key or malformed number throws during construction.
 * MultiKeyDictionary is a separate two-level dictionary whose indexer creates the inner dictionary
 * on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region 冒险模式

/// <summary>
/// 模式方块
/// </summary>
public class NormalCube
{
    //cubeType 方块形状类型
    public int cubeType;
    //initTime 方块初始化时间
    public float initTime;
    //moveTime 方块移动所需时间
    public float moveTime;


    /// <summary>
    /// Each value is parsed from its ToString text, so a missing key throws KeyNotFoundException
    /// and text that is not a number throws FormatException.
    /// </summary>
    public NormalCube(Dictionary<string, object> args)
    {
        cubeType = int.Parse( args["cubeType"].ToString());
        initTime = float.Parse( args["initTime"].ToString());
        moveTime = float.Parse( args["moveTime"].ToString());
    }
}

/// <summary>
/// 模式配置
/// </summary>
public class NormalMode
{
    //mileScore  距离分(米)
    public int mileScore;
    //jumpHigh  跳跃高度
    public float jumpHigh;
    //hasGord  是否有隔断 0 否  1 是
    public int hasGord;
    //gordInitMin  隔断初始化最小距离（米）
    public int gordInitMin;
    //gordInitMax  隔断初始化最大距离（米）
    public int gordInitMax;
    //firstDirection  初始方向   0长1宽
    public int firstDirection;
    //jumpUpTime  开始膨胀所需时间（秒）
    public float jumpUpTime;
    //jumpStayTime   膨胀时停顿时间（秒）
    public float jumpStayTime;
    //jumpDownTime  收缩所需时间（秒）
    public float jumpDownTime;
    //picName  展示图片名
    public string picName;
    //name  模式名字
    public string name;
    //tollGateModel  组成小关数组
    public NormalTollGateModel[] models;


    public NormalMode(Dictionary<string, object> args)
    {
        mileScore = int.Parse(args["mileScore"].ToString());
        jumpHigh = float.Parse(args["jumpHigh"].ToString());
        hasGord = int.Parse(args["hasGord"].ToString());
        gordInitMin = int.Parse(args["gordInitMin"].ToString());
        gordInitMax = int.Parse(args["gordInitMax"].ToString());
        firstDirection = int.Parse(args["firstDirection"].ToString());
        jumpUpTime = float.Parse(args["jumpUpTime"].ToString());
        jumpStayTime = float.Parse(args["jumpStayTime"].ToString());
        jumpDownTime = float.Parse(args["jumpDownTime"].ToString());
        picName = args["picName"].ToString();
        name = args["name"].ToString();
        // The as cast gives null when tollGateModel is not a list, and Count then throws. An empty
        // list gives a mode with zero models.
        List<object> assignTollGates = args["tollGateModel"] as List<object>;
        models = new NormalTollGateModel[assignTollGates.Count];
        for (int i = 0; i < assignTollGates.Count; i++)
        {
            // An element that is not a Dictionary<string, object> becomes null, and the
            // NormalTollGateModel constructor throws on its first lookup.
            models[i] = new NormalTollGateModel(assignTollGates[i] as Dictionary<string, object>);
        }
    }
}
/// <summary>
/// One stage of a NormalMode; its cubes array keeps the order of the cubes list in the data.
/// </summary>
public class NormalTollGateModel
{
    //cubes  组成小关数组
    public NormalCube[] cubes;


    public NormalTollGateModel(Dictionary<string, object> args)
    {
        List<object> assignCubes = args["cubes"] as List<object>;
        cubes = new NormalCube[assignCubes.Count];
        for (int i = 0; i < assignCubes.Count; i++)
        {
            cubes[i] = new NormalCube(assignCubes[i] as Dictionary<string, object>);
        }
    }
}

/// <summary>
/// 皮肤配置
/// </summary>
public class Theme
{
    public int clientId;//编号

    public int unlockType;//解锁类型
    public int unlockNum;//解锁所需数量

    public int gameType;//显示定位
    public int skillType;//技能类型

    public Color fogColor;
    public float fogDensity;

    public Color skyColor;
    public Color equatorColor;
    public Color groundColor;

    public Theme(Dictionary<string, object> args)
    {
        clientId = int.Parse(args["clientId"].ToString());

        unlockType = int.Parse(args["unlockType"].ToString());
        unlockNum = int.Parse(args["unlockNum"].ToString());

        gameType = int.Parse(args["gameType"].ToString());
        skillType = int.Parse(args["skillType"].ToString());

        //fogColor RGBA 0-255 每个数值为空时用255代替
        string[] _fogColor = args["fogColor"].ToString().Split('|');
        string[] _skyColor = args["skyColor"].ToString().Split('|');
        string[] _equatorColor = args["equatorColor"].ToString().Split('|');
        string[] _groundColor = args["groundColor"].ToString().Split('|');

        // A channel also defaults to 255 when its part is missing, so "255|128" and "255|128||"
        // both give 255, 128, 255, 255. Parts after the fourth are ignored.
        int[] fogColor = new int[4];
        int[] skyColor = new int[4];
        int[] equatorColor = new int[4];
        int[] groundColor = new int[4];
        fogDensity = float.Parse(args["fogDensity"].ToString());
        for (int i = 0; i < 4; i++)
        {
            if (_fogColor.Length > i && _fogColor[i] != string.Empty && _fogColor[i] != null)
            {
                fogColor[i] = int.Parse(_fogColor[i]);
            }
            else
            {
                fogColor[i] = 255;
            }

            if (_skyColor.Length > i && _skyColor[i] != string.Empty && _skyColor[i] != null)
            {
                skyColor[i] = int.Parse(_skyColor[i]);
            }
            else
            {
                skyColor[i] = 255;
            }

            if (_equatorColor.Length > i && _equatorColor[i] != string.Empty && _equatorColor[i] != null)
            {
                equatorColor[i] = int.Parse(_equatorColor[i]);
            }
            else
            {
                equatorColor[i] = 255;
            }
            if (_groundColor.Length > i && _groundColor[i] != string.Empty && _groundColor[i] != null)
            {
                groundColor[i] = int.Parse(_groundColor[i]);
            }
            else
            {
                groundColor[i] = 255;
            }
        }
        // Dividing by 255.0f maps each channel to Unity's 0 to 1 range, so 255, 128, 255, 255
        // becomes (1, about 0.502, 1, 1). Values are not clamped here, so 510 would give 2.
        this.fogColor = new Color(fogColor[0] / 255.0f, fogColor[1] / 255.0f, fogColor[2] / 255.0f, fogColor[3] / 255.0f);
        this.skyColor = new Color(skyColor[0] / 255.0f, skyColor[1] / 255.0f, skyColor[2] / 255.0f, skyColor[3] / 255.0f);
        this.equatorColor = new Color(equatorColor[0] / 255.0f, equatorColor[1] / 255.0f, equatorColor[2] / 255.0f, equatorColor[3] / 255.0f);
        this.groundColor = new Color(groundColor[0] / 255.0f, groundColor[1] / 255.0f, groundColor[2] / 255.0f, groundColor[3] / 255.0f);
    }
}
#endregion


#region 关数语言表
/// <summary>
/// 小关卡
/// </summary>
public class TollGate
{
    //name 小关卡名字————语言表调用
    public string name;
    //mileScore   距离分(米)
    public int mileScore;
    //jumpHigh  跳跃高度
    public float jumpHigh;
    //hasGord  是否有隔断 0 否  1 是
    public int hasGord;
    //gordInitMin  隔断初始化最小距离（米）
    public int gordInitMin;
    //gordInitMax  隔断初始化最大距离（米）
    public int gordInitMax;
    //initRandomMin  产生长宽边方向选择最小值
    public float initRandomMin;
    //initRandomMax   产生长宽边方向选择最大值
    public float initRandomMax;
    //initRandomUnit  产生长宽边方向选择固定递增值
    public float initRandomUnit;
    //moveRandomMin  产生移动间隔范围的最小值
    public float moveRandomMin;
    //moveRandomMax  产生移动间隔范围的最大值
    public float moveRandomMax;
    //moveRandomUnit  产生移动间隔范围的最大值 基础上叠加的固定值
    public float moveRandomUnit;
    //moveMaxRandomRange   产生移动间隔范围的上限 值
    public float moveMaxRandomRange;
    //jumpUpTime  开始膨胀所需时间（秒）
    public float jumpUpTime;
    //jumpStayTime   膨胀时停顿时间（秒）
    public float jumpStayTime;
    //jumpDownTime  收缩所需时间（秒）
    public float jumpDownTime;
    //perfectScore  完美得分数
    public int[] perfectScore;


    /// <summary>
    /// Unlike NormalMode, a stage here carries its own random ranges instead of a fixed cube list.
    /// All values are stored as given, with no check that a Min is below its Max.
    /// </summary>
    public TollGate(Dictionary<string, object> args)
    {
        name = args["name"].ToString();
        mileScore = int.Parse(args["mileScore"].ToString());
        jumpHigh = float.Parse(args["jumpHigh"].ToString());
        hasGord = int.Parse(args["hasGord"].ToString());
        gordInitMin = int.Parse(args["gordInitMin"].ToString());
        gordInitMax = int.Parse(args["gordInitMax"].ToString());
        initRandomMin = float.Parse(args["initRandomMin"].ToString());
        initRandomMax = float.Parse(args["initRandomMax"].ToString());
        initRandomUnit = float.Parse(args["initRandomUnit"].ToString());
        moveRandomMin = float.Parse(args["moveRandomMin"].ToString());
        moveRandomMax = float.Parse(args["moveRandomMax"].ToString());
        moveRandomUnit = float.Parse(args["moveRandomUnit"].ToString());
        moveMaxRandomRange = float.Parse(args["moveMaxRandomRange"].ToString());
        jumpUpTime = float.Parse(args["jumpUpTime"].ToString());
        jumpStayTime = float.Parse(args["jumpStayTime"].ToString());
        jumpDownTime = float.Parse(args["jumpDownTime"].ToString());
        // perfectScore must be a list. Each entry is parsed with int.Parse in order, and an empty
        // list gives an empty array.
        List<object> perfectScores = args["perfectScore"] as List<object>;
        perfectScore = new int[perfectScores.Count];
        for (int i = 0; i < perfectScores.Count; i++)
        {
            perfectScore[i] = int.Parse(perfectScores[i].ToString());
        }
    }
}
/// <summary>
/// 模式
/// </summary>
public class TollGateMode
{
    //name 模式名字
    public string name;
    //picName 模式展示图片
    public string picName;
    //modeType  模式类型
    public int modeType;
    //gordInitMin 初始化隔断的最小值
    public int gordInitMin;
    //gordInitMax  初始化隔断的最大值
    public int gordInitMax;
    //tollGates  组成小关数组
    public TollGate[] tollGates;


    public TollGateMode(Dictionary<string, object> args)
    {
        name = args["name"].ToString();
        picName = args["picName"].ToString();
        modeType = int.Parse(args["modeType"].ToString());
        gordInitMin = int.Parse(args["gordInitMin"].ToString());
        gordInitMax = int.Parse(args["gordInitMax"].ToString());
        // The list key is tollGate, singular. Each element must be a dictionary, or the TollGate
        // constructor throws on its first lookup.
        List<object> assignTollGates = args["tollGate"] as List<object>;
        tollGates = new TollGate[assignTollGates.Count];
        for (int i = 0; i < assignTollGates.Count; i++)
        {
            tollGates[i] = new TollGate(assignTollGates[i] as Dictionary<string, object>);
        }
    }
}
#endregion



#region 字典升级工具
/// <summary>
/// 仿python多key字典
/// </summary>
/// <typeparam name="T1">模式</typeparam>
/// <typeparam name="T2">玩法</typeparam>
/// <typeparam name="T3">当前小关卡</typeparam>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public MultiKeyDictionary()//构造函数
    {

    }
    /// <summary>
    /// 取第一个key对应的字典，不存在时自动创建
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public new Dictionary<T2, T3> this[T1 key]
    {
        // The indexer is hidden with new, not overridden, so code holding this object as a plain
        // Dictionary<T1, Dictionary<T2, T3>> uses the base indexer, which throws for an absent key
        // instead of adding one.
        get
        {
            // Reading an absent key adds an empty inner dictionary, so even a lookup grows Count
            // and shows up in enumeration. This also lets callers write d[k1][k2] = v without
            // creating the inner map first.
            if (!base.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> t;
            // TryGetValue finds the entry here because the key was just ensured. A null T1 key
            // makes ContainsKey throw ArgumentNullException first.
            base.TryGetValue(key, out t);
            return t;
        }
    }
    /// <summary>检查两个key存在
    /// 引用方式： contrast.ContainsKey(1, "a")
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        //是否存在第一个key
        Dictionary<T2, T3> t;
        // Uses TryGetValue rather than the auto-creating indexer, so checking an absent key1 adds
        // nothing, and t is then null. For example, after d[1]["a"] = x, ContainsKey(1, "a") is
        // true, and ContainsKey(2, "a") is false with key 2 still absent.
        base.TryGetValue(key1, out t);
        if (t == null)
        {
            return false;
        }

        //检查第二个是否存在
        return t.ContainsKey(key2);
    }
}
#endregion
