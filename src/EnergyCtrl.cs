/*
 * Keeps a stamina count that regains one point per 600 seconds, up to 10, saved through FileData
 * and shown as the count plus a countdown. Awake loads the saved count and time stamp, catches up
 * on regeneration and starts a loop that refreshes every 0.2 seconds. While an unlimited window is
 * open, the text shows its remaining time instead. Spending and adding change the count and save
 * at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class EnergyCtrl : MonoBehaviour
{

	//体力

	private int myEnergy = 0;                       //个人体力

	private Text textEnergy;						//显示时间、体力
    public Button btnAddEnergy;
    private int maxEnergy = 10;						//最大体力

	private int countTime = 0;						//倒计时时间
	private long lastTime = 0;						//最后增加体力时间

	private int rewardCD = 600;						//每600秒得到一点体力

	private bool energyUnlimit =false;				//无限体力模式标识
	private string showTime = string.Empty; 		//最终显示的 体力倒计时值
	private Transform unlimitSign;					// 体力无限 标志


	void Awake()
	{
        ManagerDebug.Log("EnergyAwake");
		textEnergy = GameObject.Find("Canvas/ImageEnergy/TextEnergy").GetComponent<Text> ();
		unlimitSign = GameObject.Find ("Canvas/ImageEnergy/ImageEnergy/Text").transform;
        // The buy button is the Add child beside the text, under the same parent.
        btnAddEnergy = textEnergy.transform.parent.Find("Add").GetComponent<Button>();
        btnAddEnergy.onClick.AddListener(delegate { NoticeToBuyEnergy(); });

        InitEnergy ();										//初始化体力
		StartCoroutine(UpdateEnergy());						//启动体力刷新
    }

    public void NoticeToBuyEnergy()
    {
        UIManagerMain.GetSingleton().popupBuyEnergy.ShowView();
    }

	public void InitEnergy()
	{
		myEnergy = FileData.GetEnergy();
        ManagerDebug.Log("拿出来的体力" + myEnergy);
        lastTime = FileData.GetEnergyLastTime();
        ManagerDebug.Log("拿出来的lastTime : " + lastTime);
		reInitTime ();
	}


	IEnumerator UpdateEnergy()										//体力刷新
	{
		while (true) {
			int time = UnlimitTime();
			unlimitSign.gameObject.SetActive (time != 0);
			if (time != 0) 											//无限体力剩余时间
			{
				// Example: 3725 seconds left shows 1:2:5, with no zero padding.
				int h = time / 3600;
				int m = time % 3600 / 60;
				int s = time % 60;

				showTime = "  <size=30>" + h + ":" + m + ":" + s + "</size>";
				textEnergy.text = showTime;
			} 
			else 
			{
				reInitTime ();
			}
            yield return new  WaitForSeconds(0.2f);

        }
			    
	}

	private void refreshTimeUI()								//刷新UI显示时间
	{
		textEnergy.text = myEnergy.ToString() + "<size=30>" + showTime+ "</size>";
	}

	private void reInitTime()
	{
		long now = Global.GetStampNow ();
		bool saveTag = false;
		// The catch-up loop advances lastTime by whole intervals so leftover seconds carry over:
		// energy 7 after 1300 seconds gains two points, lastTime moves on by 1200, and the
		// countdown shows 500 seconds as 8:20.
		while(myEnergy < maxEnergy  && (now - lastTime >= rewardCD))		//当目前体力 未达到 回满状态
		{
			lastTime += rewardCD;										// 下次刷新时间 + 600
			myEnergy++;
			saveTag = true;
		}
		if(myEnergy >= maxEnergy)										// 回满体力 则 等待下次获取体力
		{
			// At full, lastTime follows now, so no regeneration time builds up while nothing can
			// be gained.
			lastTime = now;
			showTime = string.Empty;
		}
		else															// 未回满体力
		{					
			long timeConsume = now - lastTime;							// 体力消耗了 数值为 now - lastTime

			int timeLeft = rewardCD - ((int)timeConsume); 				// 减去 体力消耗 
			showTime = "  " + timeLeft / 60 + ":" + timeLeft % 60;		// 赋值消耗后 剩余时间
		}
		refreshTimeUI ();

		if (saveTag) 													// 增加体力数据  则 保存数据
		{
			saveEnergyData ();
		}
	}
	public void SetEnergyLastTime(){
		FileData.SetEnergyLastTime (lastTime);
        ManagerDebug.Log("保存的时间 ：" + lastTime);
    }
	public void SetEnergy(){
		FileData.SetEnergy (myEnergy);
        ManagerDebug.Log("保存的体力 ：" + myEnergy);
    }
	private void saveEnergyData()
	{
		FileData.SetEnergyLastTime (lastTime);
		FileData.SetEnergy (myEnergy);
        ManagerDebug.Log("保存的时间 ：" + lastTime);
        ManagerDebug.Log("保存的体力 ：" + myEnergy);
    }

	public bool UseEnergy(int cost)
	{
		if(UnlimitTime() != 0)											//为体力无限状态 则为一直有 体力 提供
		{
			return true;
		}
        ManagerDebug.Log("消耗体力：" + myEnergy +"    " + cost);
        if (myEnergy < cost) 											//剩余体力不足消耗体力
        {
            NoticeToBuyEnergy();
			return false;
		}
        //如果大于能量回復上限，开启倒计时
        if (myEnergy>=maxEnergy)
        {
            // Spending from full starts a fresh 600-second interval at this moment, because
            // lastTime was pinned to now while full.
            lastTime = Global.GetStampNow();           
        }
        
		myEnergy -= cost;
		saveEnergyData ();

        return true;
	}
	public void AddEnergy(int num)
	{
		// There is no cap here: the count may go above 10, which only clears the countdown.
		myEnergy += num;
		if (myEnergy >= maxEnergy) 
		{
			showTime = string.Empty;
		}
		refreshTimeUI ();

		saveEnergyData ();
	}
	public void AddEnergyFull()
	{
		// Tops up to maxEnergy but never lowers energy that is already above it.
		myEnergy = myEnergy < maxEnergy ? maxEnergy:myEnergy;
		showTime = string.Empty;
		refreshTimeUI ();
		saveEnergyData ();
	}



	//体力无限功能：接口

	// 添加时间
	public void StartEnergyUnlimit()
	{
		FileData.AddEnergyUnlimitTime();
	}

	// 是否开启无限体力功能
	public int UnlimitTime()
	{
		// The stored value is an end stamp; the result is the seconds left until it, or 0 once it
		// has passed.
		if(FileData.GetEnergyUnlimitTime() < Global.GetStampNow ()){
			return 0;
		}else{
			return (int)(FileData.GetEnergyUnlimitTime() - Global.GetStampNow());
		}
	}

	void OnDestroy () {
		// Saves again when the component goes away, so the latest count and stamp persist.
		saveEnergyData ();
	}
}
