/*
 * Controls a sky sprite under the main camera through static state: SetSkyType swaps its image,
 * SetSky lowers it one step at a time, and Over moves it back to where it started.
 */
using UnityEngine;

public class SkyCtrl : MonoBehaviour
{
    /// <summary>
    /// 天空类型,0是樱花空，1是蓝天，2是紫天
    /// </summary>
    public static int skyType = 0;
    static int skyHeight = 66;
    static float scaleFactor = 1.001f;
    static float totalHeight = 25f;
    static int currentIndex;
    static GameObject sky;
    static string spriteName;
    /// <summary>
    /// 设置整个的天空类型
    /// </summary>
    public static void SetSkyType(int type)
    {
        skyType = type;
        // Types other than 0, 1 and 2 keep the previous spriteName.
        if (type == 0)
        {
            spriteName = "5a_sky01";
        }
        else if (type == 1)
        {
            spriteName = "3a_sky01";
        }
        else if (type == 2)
        {
            spriteName = "4a_sky01";
        }
        if (sky == null)
        {
            sky = Camera.main.transform.Find("sky").gameObject;
        }
        sky.GetComponent<SpriteRenderer>().sprite = Sprite.Create((Texture2D)Resources.Load("sky/"+spriteName), new Rect(0, 0, 750, 1800), new Vector2(.5f, .5f));
    }

    public static void SetSky(float cameraHeight)
    {
        if (sky == null)
        {
            sky = Camera.main.transform.GetChild(0).gameObject;
        }
        // Each step is 2% of what remains of 25, so the steps shrink: 0.5, then 0.49, then 0.4802,
        // and the total drop approaches 25 but never reaches it.
        float step = totalHeight * 0.02f;        
        sky.transform.position -= new Vector3(0, step, 0);
        totalHeight -= step;
        currentIndex++;
    }
    /// <summary>
    /// 一次游戏结束，天空索引重置,回到开始的地方
    /// </summary>
    public static void Over()
    {
        // Over needs sky to have been found already by SetSkyType or SetSky.
        currentIndex = 0;
        // SetSky lowered the sky by exactly what it took off totalHeight.
        sky.transform.position += new Vector3(0, 25f - totalHeight, 0);
        totalHeight = 25f;
    }
}
