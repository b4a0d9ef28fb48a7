/*
 * Builds the castle tower one floor per CreateFloor call. Each call loads a floor prefab by style,
 * stacks it above the last one under this transform, and may place an arrow or watermelon hazard
 * on it, chosen by sceneType. A count of consecutive hazard floors forces a plain floor once it
 * reaches MAX_MONSTER.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class CastleFloorCtrl : MonoBehaviour {
    private GameObject castleFloor;

    /// <summary>
    /// Incremented before placing, so the first floor sits at floorHeight * scale rather than at
    /// zero.
    /// </summary>
    private int floorNum;
    private float floorHeight = 1.5f;
    private float scale = 1f;

    private int MAX_MONSTER = 5;
    /// <summary>
    /// Counts hazard floors in a row, and any plain floor resets it to 0.
    /// </summary>
    private int max_monster;
    void Start () {
        floorNum = 0;
    }

    void Update () {

    }

    public void CreateFloor (int floorStyle,int sceneType,float moveSpeed,float waitCd) {
        floorNum++;
        castleFloor = Resources.Load("Prefab/CubeObj/Type2/Obj0/CubeObj" + floorStyle) as GameObject;
        var go = Instantiate(castleFloor);
        go.transform.localScale = Vector3.one * scale;
        go.transform.parent = transform;
        go.transform.position = new Vector3(0, floorNum * floorHeight * scale, 0);
        GameObject monster = null;
        // After five hazard floors in a row, the next floor is plain whatever sceneType asked for,
        // which also resets the count.
        if (max_monster == MAX_MONSTER) {
            sceneType = 0;
        }
        if (sceneType == 0) {
            max_monster = 0;
        } else if (sceneType == 1) {
            max_monster++;
            monster = Instantiate(Resources.Load("Prefab/CubeObj/Type2/Obj0/CubeArrow")) as GameObject;
            monster.GetComponent<ArrowAI>().setConfig(moveSpeed, waitCd, true);
        } else if (sceneType == 2) {
            max_monster++;
            monster = Instantiate(Resources.Load("Prefab/CubeObj/Type2/Obj0/CubeArrow")) as GameObject;
            // Type 2 uses the same arrow prefab as type 1, set up with false instead of true and
            // turned 180 degrees about the vertical axis.
            monster.GetComponent<ArrowAI>().setConfig(moveSpeed, waitCd, false);
            monster.transform.Rotate(Vector3.up, 180);
        } else if (sceneType == 3) {
            max_monster++;
            monster = Instantiate(Resources.Load("Prefab/CubeObj/Type2/Obj0/WaterMelon")) as GameObject;
            monster.GetComponent<Ball>().setConfig(moveSpeed,waitCd);
        }


        // A sceneType outside 0 to 3 adds no hazard and leaves max_monster unchanged.
        if (monster != null) {
            // The hazard sits at the floor's origin as its child, so it moves with that floor.
            monster.transform.SetParent(go.transform);
            monster.transform.localPosition = Vector3.zero;
        }
    }
}
