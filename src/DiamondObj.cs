/*
 * A diamond pickup: touching a cube parents it to that cube so it rides along. The first touch by
 * the character during a running game plays a sound, credits one diamond, hides the mesh, plays
 * particles and destroys the object three seconds later. SetInfo picks a random step and places
 * the diamond at that step's height.
 */
using UnityEngine;

/// <summary>
/// <para>钻石的控制脚本.</para>
/// </summary>
public class DiamondObj : MonoBehaviour {
	private GameObject obj;
	private ParticleSystem particle;
	private bool isTrigger;
    private int rangeMin;//给第一关随机数使用的最小值
    private int rangeMax;//给第一关随机数使用的最大值
    private int firstDirection;
    private float orgHeight;
    private int diamondPos;
	void Awake () 
	{
		obj = transform.Find ("Obj").gameObject;
		particle = transform.Find ("Particle").GetComponent<ParticleSystem> ();
	}
	void OnTriggerEnter(Collider other)
	{
		//-添加 GameManager.GetSingleton().game.isStartGame 可能是player收不到点击事件时游戏停止，而miss已经运动到钻石位置
		if(!isTrigger && GameManager.GetSingleton().game.isStartGame)
		{
			if (other.gameObject.tag == "cubeObj") 
			{
				transform.SetParent (other.transform);
			} else if (other.gameObject.tag == "character") 
			{
				SoundController.GetSingleton ().StartPlay ("Sound/diamond", false);
				// Set before anything else, so repeated overlaps before the object is destroyed
				// credit nothing more.
				isTrigger = true;
				UIManagerMain.GetSingleton ().mainHall.OnDiamondChangeEvent (1, -1);
				obj.SetActive (false);
				particle.Play ();
				Invoke ("DestroySelf", 3);
                //sdk 捡到钻石
                SDK.DiamondOutput(1, 0);
            }
		}
	}
	void DestroySelf()
	{
		Destroy (gameObject);
	}
    /// <summary>
    /// 设置随机范围
    /// </summary>
    public void SetInfo(int rangeMin, int rangeMax, int firstDirection, float orgHeight)
    {
        this.rangeMin = rangeMin;
        this.rangeMax = rangeMax;
        this.firstDirection = firstDirection;
        diamondPos = UnityEngine.Random.Range(rangeMin, rangeMax);
        float posX = 0;
		//主题1:钻石在1象限或者2象限 当钻石在0象限时x坐标为负数
		if (FileData.GetSelectTheme () == 1) 
		{
			// In theme 1, the step's parity together with firstDirection picks the side:
			// firstDirection 0 and step 4 give x in -2..-0.5. Other themes keep x at 0.
			if ((firstDirection == 0 &&diamondPos%2 ==0)
				|| (firstDirection == 1 && diamondPos % 2 == 1)) 
			{
				posX = UnityEngine.Random.Range (-2f, -0.5f);
			} else 
			{
				posX = UnityEngine.Random.Range (0.5f, 2f);
			}
		}
        // Steps sit 0.7 apart and the lowest centre is at 0.35: orgHeight 0 and step 3 give 2.45.
        this.orgHeight = orgHeight + diamondPos * 0.7f + 0.35f;
        ManagerDebug.Log("钻石高度 : " + this.orgHeight);
        //图片中 底层台阶中心点的y值:0.35 往上走，两层之间高度 0.35+0.35
        transform.position = new Vector3(posX, this.orgHeight, 0);
    }
}
