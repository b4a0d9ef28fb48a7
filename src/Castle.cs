/*
 * Builds level settings from nested string-keyed dictionaries. A CastleMode reads its own fields
 * and a tollGate list, and turns each entry into a Castle. Each Castle reads jump timing values
 * and a conf list, and each conf entry becomes a sceneEnemy record. Every value is read with
 * ToString and then parsed, so a source value may be a string or a number.
 */
using UnityEngine;
using Welrovo.Util;
using System;
using System.Collections.Generic;

public class Castle
{
    public String name;                    //关卡名字
    public float jumpHeight;                //关卡跳跃高度
    public float jumpUpTime;                //关卡跳跃上升的时间
    public float jumpStayTime;              //关卡跳跃停留的时间
    public float jumpDownTime;              //关卡跳跃下降的时间
    public List<sceneEnemy> listSceneEnemy;

    public Castle() { }
    
    /// <summary>
    /// Every key read here must be present, or the dictionary indexer throws. float.Parse uses the
    /// current culture, so whether a value like "1.5" parses depends on the device locale's decimal
    /// separator. jumpHeight is read from the key jumpHigh.
    /// </summary>
    public Castle(Dictionary<string, object> args)
    {
        listSceneEnemy = new List<sceneEnemy>();
        name = args["name"].ToString();
        jumpHeight = float.Parse(args["jumpHigh"].ToString());
        jumpUpTime = float.Parse(args["jumpUpTime"].ToString());
        jumpStayTime = float.Parse(args["jumpStayTime"].ToString());
        jumpDownTime = float.Parse(args["jumpDownTime"].ToString());
        // If conf is not a List<object>, the cast yields null and the Count access throws. An
        // empty list gives a Castle with no sceneEnemy entries.
        var sceneEnemies = args["conf"] as List<object>;
        for (int i = 0; i < sceneEnemies.Count; i++)
        {
            var sceneEnemyArgs = sceneEnemies[i] as Dictionary<string, object>;
            listSceneEnemy.Add(new sceneEnemy(
                int.Parse(sceneEnemyArgs["floor"].ToString()),
                int.Parse(sceneEnemyArgs["floorStyle"].ToString()),
                int.Parse(sceneEnemyArgs["sceneType"].ToString()),
                float.Parse(sceneEnemyArgs["moveSpeed"].ToString()),
                float.Parse(sceneEnemyArgs["waitCd"].ToString())
                ));
        }
    }
}

public class sceneEnemy
{
    public int floor;           //层数
    public int floorStyle;      //板子样式
    public int sceneType;       //场景样式
    public float moveSpeed;     //板子运动或缩放速度
    public float waitCd;        //板子播放完动画后停滞时间

    public sceneEnemy() { }
    public sceneEnemy(int _floor, int _floorStyle, int _sceneType, float _moveSpeed, float _waitCd)
    {
        floor = _floor;
        floorStyle = _floorStyle;
        sceneType = _sceneType;
        moveSpeed = _moveSpeed;
        waitCd = _waitCd;
    }
}

public class CastleMode
{
    public String name;
    public string picName;
    public int modeType;//0=weak 1=middle 2=strong
    public Castle[] castles;
    public int gordInitMin;
    public int gordInitMax;

    public CastleMode(Dictionary<string, object> args)
    {
        name = args["name"].ToString();
        picName = args["picName"].ToString();
        modeType = int.Parse(args["modeType"].ToString());
        gordInitMin = int.Parse(args["gordInitMin"].ToString());
        gordInitMax = int.Parse(args["gordInitMax"].ToString());

        // castles keeps the order of the tollGate list, so castles[0] comes from its first entry;
        // an empty list gives an empty array.
        var tollGates = args["tollGate"] as List<object>;
        castles = new Castle[tollGates.Count];
        for (int i = 0; i < tollGates.Count; i++)
        {
            castles[i] = new Castle(tollGates[i] as Dictionary<string, object>);
        }
    }
}
