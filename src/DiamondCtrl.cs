/*
 * Spawns one diamond prefab per stored step range. Each one sits at a random step within its
 * range, scaled by the selected theme's height factor and lifted 0.5 units.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>Diamond的位置控制.</para>
/// </summary>
public class DiamondCtrl : MonoBehaviour
{
    //钻石出现位置
    public static void InitDiamond()
    {
        // The list is rebuilt on each call, so repeated rounds don't stack extra ranges.
        listRange = new List<DiamondRange>();
        listRange.Add(new DiamondRange(25, 50));
        listRange.Add(new DiamondRange(100, 150));
        listRange.Add(new DiamondRange(200, 250));
        listRange.Add(new DiamondRange(500, 600));
        listRange.Add(new DiamondRange(1000, 2000));
        for (int i = 0; i < listRange.Count; i++)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefab/Diamond");
            GameObject obj = GameObject.Instantiate<GameObject>(prefab);
            // Example: theme 0 drawing 30 from 25..50 gives y = 0.75 × 30 + 0.5 = 23; the integer
            // Random.Range never returns the max.
            obj.transform.position = new Vector3(0, height[FileData.GetSelectTheme()] * UnityEngine.Random.Range(listRange[i].min, listRange[i].max), 0) + Vector3.up * 0.5f;
        }
    }

    static float[] height = new float[] { .75f, .7f, .7f };//每个关卡使用钻石的高度系数 通过截图确认的参考位置
    static List<DiamondRange> listRange = new List<DiamondRange>();//一次性存储好所有钻石出现的台阶位置
}

public class DiamondRange
{
    public int min;
    public int max;
    public DiamondRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}
