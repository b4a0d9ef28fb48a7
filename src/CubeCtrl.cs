/*
 * Spawns and manages the moving cubes under "CubeContent". LoadTheme clears old cubes, loads the
 * theme's prefabs and creates two private copies of the theme material. It must run before
 * CreateCube, which does nothing while no prefabs are loaded. CreateCube places each new cube at
 * one side, one step higher per count, and starts it moving. Cubes landed on in perfect alignment
 * collect in perfectList and share the flashing material copy. ShowPerfectColor turns the streak
 * length into bonus points from the toll gate table, and ClearPerfectCube stores the best streak
 * and restores the normal material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CubeCtrl : MonoBehaviour 
{

    private Transform cubeContent;
    private Material noChangeMaterial;
    private Material changeMaterial;
    /// <summary>
    /// Prefabs loaded for the current theme. It stays unchanged when LoadTheme gets a game type
    /// other than 1 or 2.
    /// </summary>
    private Object[] cubeObjs;
    private int selectIndex ;
    private GameObject selectGo;

    /// <summary>
    /// The cubes in the current perfect streak, in the order they were landed on.
    /// </summary>
    private List<GameObject> perfectList;
    private Coroutine colorCoroutine;

    void Awake()
    {
        cubeContent = GameObject.Find("CubeContent").transform;
        perfectList = new List<GameObject>();
    }

    public void LoadTheme(int gameType)
    {
        ClearContent();
        if (gameType == 1)
        {
            // For game type 1 the prefabs come from the Normal folder for the selected theme. For
            // game type 2 they come from the Other folder.
            cubeObjs = Resources.LoadAll("Prefab/CubeObj/Normal/Obj" + FileData.GetSelectTheme());
        }
        else if (gameType == 2)
        {
            cubeObjs = Resources.LoadAll("Prefab/CubeObj/Other/Obj" + FileData.GetSelectTheme());
        }
        // Both materials are separate copies. Flashing the emission of the perfect material does
        // not tint the cubes using the normal one. The copies of an earlier theme go first.
        Destroy(noChangeMaterial);
        Destroy(changeMaterial);
        noChangeMaterial = Instantiate(Resources.Load("Prefab/CubeMaterial/cube" + FileData.GetSelectTheme()) as Material);
        changeMaterial = Instantiate(Resources.Load("Prefab/CubeMaterial/cube" + FileData.GetSelectTheme()) as Material);

        // The prefab sequence starts again at the first prefab.
        selectIndex = 0;
    }

    /// <summary>
    /// 创建Cube方块
    /// </summary>
    /// <param name="moveTime">移动时间</param>
    /// <param name="direction">移动方向，0：向左，1：向右</param>
    /// <param name="cubeCount">该方块位置</param>
    public void CreateCube(int gameType, float moveTime, int direction,int cubeCount, int cubeType)
    {
        // Calls made before any prefabs are loaded create nothing.
        if (cubeObjs == null || cubeObjs.Length == 0)
        {
            return;
        }
        if (selectIndex >= cubeObjs.Length)
        {
            selectIndex = 0;
        }

        if(gameType == 1)
        {
            // Random.Range with int arguments excludes its upper bound. For example, with 9
            // prefabs it returns 1 or 2, so cubeType 2 selects index 2 or 4.
            selectIndex = cubeType * Random.Range(1, cubeObjs.Length / 3);      //1/3 从起始开始
        }
        
        selectGo = Instantiate(cubeObjs[selectIndex]) as GameObject;
        selectGo.transform.SetParent(cubeContent);

        selectGo.transform.localScale = Vector3.one;
        if(direction == 0) //左进
        {
            // Each cube starts 6 units off-centre, with its height at 0.7 per count plus 0.35. For
            // example, cubeCount 3 starts at y 2.45.
            selectGo.transform.localPosition = new Vector3(-6.0f, cubeCount * 0.7f + 0.35f, 0);
        }else              //右进
        {
            selectGo.transform.localPosition = new Vector3(6.0f, cubeCount * 0.7f + 0.35f, 0);
        }
        

        selectGo.GetComponent<CubeObj>().Move( gameType,direction, moveTime);
        // For types other than 1, this steps through the prefabs in order. The check at the top
        // wraps the index back to 0.
        selectIndex++;
        
    }

    /// <summary>
    /// 清除之前的长方体托盘
    /// </summary>
    private void ClearContent()
    {
        // Destroy takes effect only at the end of the frame, so childCount stays fixed during this
        // loop and every child is reached.
        for(int i = 0; i < cubeContent.childCount; i++)
        {
            Destroy(cubeContent.GetChild(i).gameObject);
        }
    }

    public void SetPerfectCube(GameObject cube)
    {
        perfectList.Add(cube);
        Transform child = cube.transform.Find("Obj");
        // Only the child named "Obj" has its material swapped to the shared flashing copy.
        child.GetComponent<MeshRenderer>().material = changeMaterial;
    }

    public void ClearPerfectCube()
    {
        // The stored best is the streak length minus one, and it is updated only when the new
        // value is higher.
        if (perfectList.Count - 1 > PlayerPrefs.GetInt("perfectCount"))
        {
            PlayerPrefs.SetInt("perfectCount", perfectList.Count - 1);
        }
        for (int i = 0; i < perfectList.Count; i++)
        {
            Transform child = perfectList[i].transform.Find("Obj");
            child.GetComponent<MeshRenderer>().material = noChangeMaterial;
        }
        perfectList.Clear();
    }

    public void ShowPerfectColor()
    {
        // A streak of one cube gives no bonus. The second aligned cube in a row is the first that
        // earns one.
        if(perfectList.Count <= 1)
        {
            return;
        }
        GameManager.GetSingleton().iCharacterCtrl.ShowPerfectParticle();
        if(colorCoroutine != null)
        {
            StopCoroutine(colorCoroutine);
        }
        colorCoroutine =  StartCoroutine(PerfectColorAnim());

        Object obj = Resources.Load("Component/AddScore");
        GameObject add = Instantiate(obj) as GameObject;
        add.transform.SetParent(GameObject.Find("Canvas").transform);
        add.transform.localScale = Vector3.one;
        add.GetComponent<RectTransform>().anchoredPosition = new Vector2( 0, -200);

        int addScore = 0;
        // A streak of n cubes reads perfectScore[n−2], and longer streaks reuse the last entry.
        // For example, with 3 entries a streak of 4 reads index 2, and a streak of 6 also reads
        // index 2.
        if(perfectList.Count - 1 <= GameManager.GetSingleton().game.tollGate.perfectScore.Length)
        {
            addScore = GameManager.GetSingleton().game.tollGate.perfectScore[perfectList.Count - 2];
        }else
        {
            addScore = GameManager.GetSingleton().game.tollGate.perfectScore[GameManager.GetSingleton().game.tollGate.perfectScore.Length - 1];
        }

        add.GetComponent<AddScore>().ShowAdd(addScore);
        // The bonus is added one point at a time through AddScore.
        for(int i = 0; i < addScore; i++)
        {
            GameManager.GetSingleton().game.AddScore(1);
        }
        UIManagerMain.GetSingleton().mainHall.UpdateScore(GameManager.GetSingleton().game.nowScore);
        PlayerPrefs.SetInt("perfectJumpCount", PlayerPrefs.GetInt("perfectJumpCount") + 1);
    }

    private IEnumerator PerfectColorAnim()
    {
        Color color = Color.black;
        Color startColor = Color.black;
        Color endColor = new Color(0.43f, 0.57f, 0.71f);
        float timer = Time.deltaTime;
        // Brightens until red reaches the end colour's 0.43 (at timer*3 = 1), then fades back down
        // to 0.01 from that colour.
        while(color.r < endColor.r)
        {
            color = Color.Lerp(startColor, endColor, timer * 3);
            changeMaterial.SetColor("_EmissionColor", color);
            timer +=Time.deltaTime;
            yield return null;
        }
        startColor = new Color(color.r,color.g,color.b);
        endColor = new Color(0.01f, 0.01f, 0.01f);
        // Lerp clamps its factor, so once timer·3 reaches 1, red equals 0.01 exactly and the
        // second loop stops. Each phase lasts about a third of a second.
        timer = 0;
        while(color.r > 0.01f)
        {
            color = Color.Lerp(startColor,endColor,timer * 3);
            changeMaterial.SetColor("_EmissionColor",color);
            timer += Time.deltaTime;
            yield return null;
        }
    }

    public void RestartAllCube()
    {
        int index = 0;
        // Restarting begins at the cube with index cubesCount − 1 and covers every later child.
        // For example, cubesCount 5 restarts children 4 onwards, and a count of 0 restarts all of
        // them.
        if(GameManager.GetSingleton().game.cubesCount > 0)
        {
            index = GameManager.GetSingleton().game.cubesCount - 1;
        }
        for(int i = index; i < cubeContent.childCount; i++)
        {
            cubeContent.GetChild(i).GetComponent<CubeObj>().Restart();
        }
    }
}
