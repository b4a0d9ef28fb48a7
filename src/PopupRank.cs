/*
 * Shows a popup with three friend ranking boards. Their raw JSON answers are kept in static
 * jsonResult by board index, and InitRankInfo also turns them into RankInfo lists that other code
 * queries. ShowView animates the popup in and fills the middle board. The left and right buttons
 * rotate the three titles and call setRankList, which builds the new board in a second container
 * off screen, slides it in, and swaps the two container references when the tween ends. btnAct
 * blocks further switches until that slide finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System;
using System.Linq;
using MiniJSONSelf;

public class PopupRank : PopupEvent
{
	/// <summary>
	/// Screen height divided by a 16:9 portrait height at the same width: 1080x1920 gives 1, and
	/// 1080x2340 gives 1.21875. ShowView and HideView multiply it by 1334/2 to place the title at
	/// the top edge.
	/// </summary>
	float screenHeightScale;
	/// <summary>
	/// Raw JSON answer per board, shared by every instance. Slots follow listBtnTitle order,
	/// because UpdateRankList picks the slot by the center title's index in that list.
	/// </summary>
	public static string[] jsonResult = new string[3];

	Image bg;                   //背景布
	private string rankUrl = "http://rank.example/friend_rank_list";
	Transform title;            //标题
	Text labelTitle;
	public int selfRank = -1;

	ScrollRect scrollView;  //显示的排行榜
	Transform scrollViewContent;
	/// <summary>
	/// Second list container. A board that is switched to is built here off screen, slid in, then
	/// swapped with scrollViewContent.
	/// </summary>
	Transform anotherContent;

	Transform btnTitle;         //按钮条
	Transform desc;
	Transform itemRankSelf;    //排行榜页面下角的item
	Text labelRank;             //玩家的排名
	CircleImage imageHead;       //玩家的头像
	Text labelName;             //名字
	Text labelScore;            //分数
	Coroutine loadCoroutine;    //协程
                                //排行榜切换按钮及文字
	Button btnLeft;
	Text textLeft;
	Button btnCenter;
	Text textCenter;
	Button btnRight;
	Text textRight;
	/// <summary>
	/// Set false by a switch click and true again only when its slide tween completes, so a second
	/// click can't start another slide meanwhile.
	/// </summary>
	bool btnAct = true;

	/// <summary>
	/// Index of the board whose title sits in the center button. ShowView resets it to 1.
	/// </summary>
	int currentPage = 1;
	int SIDE_LEFT = 1;
	int SIDE_CENTER = 2;
	int SIDE_RIGHT = 3;
	/// <summary>
	/// SIDE_CENTER means a fresh open, where rows go straight into scrollViewContent; left or right
	/// means a switch that slides.
	/// </summary>
	int side;                   //标记是按着哪个按键进来的
	List<string> listBtnTitle = new List<string>();     //排行榜切换按键文本信息表

	/// <summary>
	/// Parsed rows per board, stored by InitRankInfo in reverse of the response order and read by
	/// GetRankInfo and getRankInfoByUID.
	/// </summary>
	public static List<RankInfo>[] arrRank = new List<RankInfo>[3];        //存放排行榜中的所有item的信息表
	/// <summary>
	/// Read cursor for GetRankInfo, shared by all instances; OnDestroy sets it back to 0.
	/// </summary>
	public static int currentRankInfo = 0;

	public GameObject notice;
	public Button btnBind;
	public ArabicText textHaveNotBind;
	public ArabicText textBindForFun;
	public Text textBind;
	/// <summary>
	/// Board shown on open; 1 matches the title InitBtnTitle puts in the center button.
	/// </summary>
	public int scoreType = 1;
	void Awake()
	{
		screenHeightScale = Screen.height / (16f * (Screen.width / 9f));
		bg = transform.GetComponent<Image>();
		title = transform.Find("Title");
		labelTitle = transform.Find("Title/Text").GetComponent<Text>();
		desc = transform.Find("imageDesc");
		scrollView = transform.Find("ScrollView").GetComponent<ScrollRect>();
		scrollViewContent = transform.Find("ScrollView/Content");
		anotherContent = transform.Find("ScrollView/ContentAnother");
		itemRankSelf = transform.Find("ItemRankSelf");
		labelRank = transform.Find("ItemRankSelf/LabelRank").GetComponent<Text>();
		imageHead = transform.Find("ItemRankSelf/ImageHead").GetComponent<CircleImage>();
		labelName = transform.Find("ItemRankSelf/LabelName").GetComponent<Text>();
		labelScore = transform.Find("ItemRankSelf/LabelScore").GetComponent<Text>();

		// Scrolling stays off until the open animation in ShowView completes.
		scrollView.enabled = false;

		transform.Find("Title/BtnBack").GetComponent<Button>().onClick.AddListener(() =>
		{
			SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
			HideView();
		});

		btnTitle = transform.Find("TopList");
		notice = transform.Find("ScrollView/Notice").gameObject;

		textHaveNotBind = notice.transform.Find("textHaveNotBind").GetComponent<ArabicText>();
		textBindForFun = notice.transform.Find("textBindForFun").GetComponent<ArabicText>();

		btnBind = notice.transform.Find("Button").GetComponent<Button>();
		btnBind.onClick.AddListener(() =>
		{
			SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
			SDK.CallBind();
		});
		textBind = btnBind.transform.Find("Text").GetComponent<Text>();

		//排行榜切换按钮文本
		listBtnTitle.Add(ConfigData.language.wordCastle);
		listBtnTitle.Add(ConfigData.language.wordIsland);
		listBtnTitle.Add(ConfigData.language.wordMountain);
		//左侧按钮
		btnLeft = transform.Find("TopList/btnLeft").GetComponent<Button>();
		textLeft = btnLeft.transform.GetChild(0).GetComponent<Text>();
		//右侧按钮
		btnRight = transform.Find("TopList/btnRight").GetComponent<Button>();
		textRight = btnRight.transform.GetChild(0).GetComponent<Text>();
		//中间
		btnCenter = transform.Find("TopList/btnCenter").GetComponent<Button>();
		textCenter = btnCenter.transform.GetChild(0).GetComponent<Text>();

		//初始化按钮文本信息
		InitBtnTitle();

		btnLeft.onClick.AddListener(() =>
		{
			SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
			leftBtnClick();
		});
		btnRight.onClick.AddListener(() =>
		{
			SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
			rightBtnClick();
		});

		InitLanguage();
	}
	//初始化排行榜切换按钮的文本信息
	void InitBtnTitle()
	{
		// Puts the titles back in list order, so board 1 is in the center.
		textLeft.text = listBtnTitle[0];
		textCenter.text = listBtnTitle[1];
		textRight.text = listBtnTitle[2];
	}
	//左侧按钮
	void leftBtnClick()
	{
		if (!btnAct)
			return;
		btnAct = false;
		side = SIDE_LEFT;
		// The page index and each of the three label indices go through Global.GetIndexInList with
		// the list count.
		currentPage = Global.GetIndexInList(--currentPage, listBtnTitle.Count);
		textLeft.text = listBtnTitle[Global.GetIndexInList(currentPage - 1, listBtnTitle.Count)];
		textCenter.text = listBtnTitle[Global.GetIndexInList(currentPage, listBtnTitle.Count)];
		textRight.text = listBtnTitle[Global.GetIndexInList(currentPage + 1, listBtnTitle.Count)];
		UpdateRankList();
	}
	//右侧按钮
	void rightBtnClick()
	{
		if (!btnAct)
			return;
		btnAct = false;
		side = SIDE_RIGHT;
		currentPage = Global.GetIndexInList(++currentPage, listBtnTitle.Count);
		textLeft.text = listBtnTitle[Global.GetIndexInList(currentPage - 1, listBtnTitle.Count)];
		textCenter.text = listBtnTitle[Global.GetIndexInList(currentPage, listBtnTitle.Count)];
		textRight.text = listBtnTitle[Global.GetIndexInList(currentPage + 1, listBtnTitle.Count)];
		UpdateRankList();
	}
	//更新排行榜
	void UpdateRankList()
	{
		Debug.Log("UPDATE  : " + jsonResult[listBtnTitle.IndexOf(textCenter.text)]);
		// The board is found by the center label's text, not by currentPage.
		setRankList(jsonResult[listBtnTitle.IndexOf(textCenter.text)]);
	}
	//更新排行榜
	void InitView()
	{
		Debug.Log("init vieW : " + jsonResult[scoreType]);
		setRankList(jsonResult[scoreType]);
	}
	//显示自己的分数
	public void ShowPersonalScore()
	{
		ClearContent();
		// Clears the list and adds one ItemRank switched to its personal display.
		var item = Resources.Load("Component/ItemRank");
		var itemObj = Instantiate(item) as GameObject;
		itemObj.transform.SetParent(scrollViewContent);
		itemObj.transform.localScale = Vector3.one;
		var itemRank = itemObj.GetComponent<ItemRank>();
		itemRank.SetShowPersonal();
	}
	//更新排行榜
	void setRankList(string json)
	{
		Debug.Log("JSON : " + json);
		// A null or non-object answer becomes an empty dictionary, so the checks below find no
		// errcode.
		var responseData = Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();
		// Only a response with errcode "0" builds items. Any other code, and on a switch a board
		// with no answer yet or none with a code, still runs the slide below, which moves an empty
		// anotherContent into view and lets the switch buttons work again.
		if (responseData.ContainsKey("errcode") || side != SIDE_CENTER)
		{
			if (responseData.ContainsKey("errcode") && responseData["errcode"].ToString() == "0")
			{
				var jsonList = responseData["data"] as List<object>;
				// Stays -1 when the answer has no "self" object.
				selfRank = -1;
				if (responseData.ContainsKey("self"))
				{
					selfRank = int.Parse((responseData["self"] as Dictionary<string, object>)["rank"].ToString());
				}
				// The prefab is loaded once per call and reused for every row.
				var item = Resources.Load("Component/ItemRank");
				for (int i = 0; i < jsonList.Count; i++)
				{
					var itemObj = Instantiate(item) as GameObject;
					itemObj.name = "ItemRank" + i;

					if (side == SIDE_CENTER)
					{
						itemObj.transform.SetParent(scrollViewContent);
					}
					else if (side == SIDE_LEFT)
					{
						// -750 parks the container one slide width to the left, where a left
						// switch enters from; a right switch uses +750.
						anotherContent.GetComponent<RectTransform>().anchoredPosition = new Vector3(-750, 0, 0);
						itemObj.transform.SetParent(anotherContent);
					}
					else if (side == SIDE_RIGHT)
					{
						anotherContent.GetComponent<RectTransform>().anchoredPosition = new Vector3(750, 0, 0);
						itemObj.transform.SetParent(anotherContent);
					}
					itemObj.transform.localScale = Vector3.one;

					var itemRank = itemObj.GetComponent<ItemRank>();
					itemRank.SetShow(jsonList[i] as Dictionary<string, object>, i);
				}
				item = null;
			}
			// Points scrolling at the incoming container, which the swap below turns into
			// scrollViewContent. On the center path, ShowView sets content again after InitView.
			scrollView.content = anotherContent.GetComponent<RectTransform>();
			if (side == SIDE_LEFT)
			{
				// The old board leaves to the right while the new one moves from -750 to 0, both
				// over 0.3 s.
				scrollViewContent.DOLocalMoveX(750, 0.3f);
				anotherContent.DOLocalMoveX(0, 0.3f).OnComplete(() =>
				{
					// ClearContent runs before the swap, so it destroys the rows of the board that
					// just slid out. The references then trade places, leaving that emptied
					// container ready for the next switch.
					ClearContent();
					var slidOutContent = scrollViewContent;
					scrollViewContent = anotherContent;
					anotherContent = slidOutContent;
					btnAct = true;

				});
			}
			else if (side == SIDE_RIGHT)
			{
				scrollViewContent.DOLocalMoveX(-750, 0.3f);
				anotherContent.DOLocalMoveX(0, 0.3f).OnComplete(() =>
				{
					ClearContent();
					var slidOutContent = scrollViewContent;
					scrollViewContent = anotherContent;
					anotherContent = slidOutContent;
					btnAct = true;
				});
			}
		}
	}
	//下载头像
	IEnumerator LoadHead(Sprite sprite, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// On success, builds a sprite covering the whole texture with a centered pivot.
		if (www.isDone && www.error == null)
		{
			sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		}
	}
	//初始化排行榜
	public void ShowView()
	{
		ManagerDebug.Log("好友信息 ; " + jsonResult[scoreType]);
		// With no answer yet for the opening board, shows a common message whose callback restarts
		// the main hall animation, and the ranking popup is not activated.
		if (string.IsNullOrEmpty(jsonResult[scoreType]))
		{
			PopupCommon.GetSingleton().ShowView(ConfigData.language.wordNoServerInfo, false, () =>
			{
				UIManagerMain.GetSingleton().mainHall.InitAnim();
			}, false, true, false);
			return;
		}
		// The bind notice appears only when Global.platform is "0".
		notice.SetActive(Global.platform == "0");
		InitBtnTitle();
		ClearContent();

		// Setting side to center before InitView makes setRankList add rows directly without
		// sliding.
		side = SIDE_CENTER;
		currentPage = 1;
		title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
		title.DOLocalMoveY(607f, 0.2f);
		// Ends at half the scaled 1334 height minus 60; on a 16:9 screen that is 667 - 60 = 607.
		title.DOLocalMoveY(screenHeightScale * 1334f / 2f - 60, 0.2f);
		btnTitle.localScale = Vector3.zero;
		btnTitle.DOScale(Vector3.one, 0.2f);

		desc.localScale = Vector3.zero;
		desc.DOScale(Vector3.one, 0.2f);

		gameObject.SetActive(true);

		InitView();

		scrollView.content = scrollViewContent.GetComponent<RectTransform>();

		itemRankSelf.localScale = Vector3.zero;
		bg.DOFade(1, 0.2f);
		itemRankSelf.DOScale(Vector3.one, 0.2f);

		scrollView.transform.localScale = Vector3.zero;
		// Scrolling is enabled only after the list has finished scaling in.
		scrollView.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
		{
			scrollView.enabled = true;
		});
	}
	//隐藏排行榜
	public override void HideView()
	{
		scrollView.enabled = false;
		if (loadCoroutine != null)
		{
			StopCoroutine(loadCoroutine);
		}
		bg.DOFade(0, 0.2f);
		title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -60);
		title.DOLocalMoveY(screenHeightScale * 1334f / 2f + 60, 0.15f);
		itemRankSelf.DOScale(Vector3.zero, 0.15f);
		btnTitle.DOScale(Vector3.zero, 0.15f);
		desc.DOScale(Vector3.zero, 0.15f);
		scrollView.transform.DOScale(Vector3.zero, 0.15f).OnComplete(() =>
		{
			// The main hall animation restarts and the object deactivates only after the 0.15 s
			// shrink.
			UIManagerMain.GetSingleton().mainHall.InitAnim();
			gameObject.SetActive(false);

		});
	}
	//清理排行榜
	void ClearContent()
	{
		itemRankSelf.gameObject.SetActive(false);
		// Object.Destroy is deferred to the end of the frame, so childCount stays fixed during the
		// loop and every index stays valid.
		for (int i = 0; i < scrollViewContent.childCount; i++)
		{
			Destroy(scrollViewContent.GetChild(i).gameObject);
		}
	}
	//初始化排行榜中所有的Item的信息
	bool[] allOver = new bool[3];
	public void InitRankInfo(int type, string json)
	{
		allOver[type] = true;
		jsonResult[type] = json;
		var responseData = Json.Deserialize(json) as Dictionary<string, object>;
		var jsonList = responseData["data"] as List<object>;
		List<RankInfo> rankList = new List<RankInfo>();

		for (int i = 0; i < jsonList.Count; i++)
		{
			var data = (jsonList[i] as Dictionary<string, object>);
			// Each row needs Uid, name, score, img and rank; score and rank are parsed as ints,
			// and the head sprite starts null.
			RankInfo info = new RankInfo(data["Uid"].ToString(), data["name"].ToString(), int.Parse(data["score"].ToString()), data["img"].ToString(), null, int.Parse(data["rank"].ToString()));
			rankList.Add(info);
		}
		rankList.Reverse();
		arrRank[type] = rankList;

		int loadedCount = 0;
		for (int i = 0; i < allOver.Length; i++)
		{
			if (allOver[i])
			{
				loadedCount++;
			}
		}
		// Once all three flags are set, this call and every later one request energy for
		// Global.uid.
		if (loadedCount == 3)
		{
			UIManagerMain.GetSingleton().mainHall.net.ReceiveEnergy(Global.uid);
		}
		ManagerDebug.Log("GLOBAL UID : " + Global.uid);
		// Head icon loading is requested on every call, with all three lists, including any still
		// null.
		UIManagerMain.GetSingleton().mainHall.net.LoadUserHeadIcon(arrRank);
	}
	//根据分数获取与之相等的排行榜的信息
	//如果返回空，表示排行榜所有信息循环完成
	public List<RankInfo> GetRankInfo(int type, int myScore)
	{
		if (arrRank[type] == null)
		{
			ManagerDebug.Log("arr rank is null");
			return null;
		}
		ManagerDebug.Log("Type : " + type + "    " + myScore + "    " + currentRankInfo + "    " + arrRank[type].Count);
		if (currentRankInfo >= arrRank[type].Count)
			return null;

		// Moves the cursor to the first row from it with a nonzero score whose uid isn't the
		// player's; if none matches, the cursor stays put.
		for (int i = currentRankInfo; i < arrRank[type].Count; i++)
		{
			Debug.Log("分数 : " + arrRank[type][i].score);
			//获取排行榜中第一个有效值，跳过排行榜中分数为0的值     
			if (arrRank[type][i].score != 0 && arrRank[type][i].uid != Global.uid)
			{
				currentRankInfo = i;
				Debug.Log(currentRankInfo);
				break;
			}
		}
		// Example: scores [0, 50, 50, 80] with cursor 0 move the cursor to 1, the target is 50,
		// and the list holds rows 1 and 2. The cursor stays on the first match, so a repeat call
		// with no outside change returns the same group.
		var targetScore = arrRank[type][currentRankInfo].score;
		List<RankInfo> list = new List<RankInfo>();
		Debug.Log("currentRankInfo " + currentRankInfo + "    " + arrRank[type].Count + "    " + targetScore);
		for (int i = currentRankInfo; i < arrRank[type].Count; i++)
		{
			int infoScore = arrRank[type][i].score;
			Debug.Log("这个人的分数");
			if (infoScore == targetScore && infoScore != 0 && arrRank[type][i].uid != Global.uid)
			{
				list.Add(arrRank[type][i]);
			}
		}
		ManagerDebug.Log("List.count : " + list.Count);
		return list;
	}
	//根据UID获取排行榜用户数据
	public RankInfo getRankInfoByUID(string uid)
	{
		// Searches board 0 only and returns the first row with that uid, or null.
		for (int i = 0; i < arrRank[0].Count; i++)
		{
			ManagerDebug.Log(uid + "    " + arrRank[0][i].uid);
			if (arrRank[0][i].uid == uid)
			{
				return arrRank[0][i];
			}
		}
		return null;
	}
	public void Clear()
	{
		ManagerDebug.Log("清理好友信息");
		// Fresh arrays drop every board's JSON and parsed rows; allOver and currentRankInfo keep
		// their values.
		jsonResult = new string[3];
		arrRank = new List<RankInfo>[3];
	}
	void OnDestroy()
	{
		currentRankInfo = 0;
	}

	void InitLanguage()
	{

		desc.transform.Find("Text").GetComponent<Text>().text = ConfigData.language.wordScoreWillBeReset;
		title.transform.Find("Text").GetComponent<Text>().text = ConfigData.language.wordRanking;
		// For Arabic, strings go through the ArabicText components, which are enabled. Otherwise
		// those components are disabled and the strings go straight into the Text on the same
		// objects.
		if (ConfigData.language.isArabic)
		{
			textHaveNotBind.enabled = true;
			textBindForFun.enabled = true;

			textHaveNotBind.Text = ConfigData.language.wordHaveNotBind;
			textBindForFun.Text = ConfigData.language.wordBindForFun;
		}
		else
		{
			textHaveNotBind.enabled = false;
			textBindForFun.enabled = false;

			textHaveNotBind.GetComponent<Text>().text = ConfigData.language.wordHaveNotBind;
			textBindForFun.GetComponent<Text>().text = ConfigData.language.wordBindForFun;
		}
		textBind.text = ConfigData.language.wordBind;
		ManagerDebug.Log("******************" + ConfigData.language.wordHaveNotBind + "  *  " + textHaveNotBind.Text + "   *   " + textHaveNotBind.gameObject.GetComponent<Text>().text);
	}
}


/// <summary>
/// One ranking row; InitRankInfo fills every field except imageHead, which it sets to null.
/// </summary>
public class RankInfo
{
	public string uid;
	public string name;
	public int score;
	public string headUrl;
	public Sprite imageHead;
	public int rank;
	public RankInfo(string uid, string name, int score, string url, Sprite image, int rank)
	{
		this.uid = uid;
		this.name = name;
		this.score = score;
		this.headUrl = url;
		this.imageHead = image;
		this.rank = rank;
	}
}
