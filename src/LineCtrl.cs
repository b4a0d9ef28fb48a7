/*
 * Places a score marker line and friends' head icons on a vertical score track, and previews the
 * next friends to beat. ShowHeadIcons is the main entry point. It asks popupRank for the friends
 * just above the current score. When the gap is under 5 it moves the line and fills the Content
 * icons; otherwise it slides in the PreShow preview. Head sprites come from the Net cache through
 * GetHeadByUID, with defaultSprite as the fallback. Awake must resolve the child objects before
 * any of this runs, and Start hides both line objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class LineCtrl : MonoBehaviour {
    GameObject line;
    GameObject lineAnim;
    public Transform contentImage;
    Sprite defaultSprite;
    Transform contentPreShow;
    Dictionary<string, Sprite> dicUserHeadIcon = new Dictionary<string, Sprite>();

    private void Awake()
    {
        line = transform.Find("Line").gameObject;
        lineAnim = transform.Find("LineAnim").gameObject;
        contentImage = transform.Find("Content");
        // PreShow is looked up under the parent, not under this object, so this object needs a
        // parent that holds a PreShow child.
        contentPreShow = transform.parent.Find("PreShow");
    }

    // Use this for initialization
    void Start () {
        defaultSprite = Resources.Load<Sprite>("UI/headIcon");
        line.SetActive(false);
        lineAnim.SetActive(false);
    }

    void ShowLineAnim()
    {
        line.SetActive(false);
        lineAnim.SetActive(true);
        // Invoke finds the method by its name, so renaming HideLineAnim would leave the animation
        // visible instead of hiding it after one second.
        Invoke("HideLineAnim", 1);
    }
    void HideLineAnim()
    {
        lineAnim.SetActive(false);
    }


    /// <summary>
    /// 可能会超出多级的情况
    /// </summary>
    /// <param name="rankInfo"></param>
    /// <param name="leftScore"></param>
    public void SetLinePos(List<RankInfo> rankInfo, int leftScore)
    {
        //设置内容
        for (int i = 0; i < contentImage.childCount; i++)
        {
            // Each rank entry gets one Content slot. Entries beyond the slot count are not shown,
            // and unused slots are hidden.
            contentImage.GetChild(i).gameObject.SetActive(i < rankInfo.Count);
            if (i < rankInfo.Count)
            {
                // The icon Image sits on the first child of each slot's Image object.
                Image image = contentImage.GetChild(i).Find("Image").GetChild(0).GetComponent<Image>();
                Sprite head = UIManagerMain.GetSingleton().mainHall.net.GetHeadByUID(rankInfo[i].uid);
                image.sprite = head == null ? defaultSprite : head;
            }
        }
        line.SetActive(true);
        // Zero or below means the score has reached or passed the next rank. The code plays the
        // pass animation, clears the icons and advances PopupRank.currentRankInfo by the number of
        // friends passed.
        if(leftScore <=0)
        {
            ManagerDebug.Log("播放动画");
            ShowLineAnim();
            ClearContentImage();
            PopupRank.currentRankInfo += rankInfo.Count;
        }
        else
        {
            // Each remaining point is 180 units, so leftScore 1 gives y 30 and leftScore 4 gives y
            // 570. ShowHeadIcons only passes values below 5.
            transform.DOLocalMoveY(180 * (leftScore - 1) + 30, 0.5f);
        }
       
    }

    public void TestSetLine()
    {
        line.SetActive(true);
        ClearContentImage();
        ShowLineAnim();
    }

    public void ClearContentImage()
    {
        foreach(Transform t in contentImage)
        {
            t.gameObject.SetActive(false);
        }
    }

    public void SetLinePos(int mileScore)
    {
        // Only 0 to 5 are placed, at y = -100 + 170 × (mileScore − 1). So 1 gives -100, 5 gives
        // 580 and 0 gives -270.
        if (mileScore < 0 || mileScore > 5)
        {
            line.SetActive(false);
            return;
        }
            
        line.SetActive(true);
        transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -100 + 170 * (mileScore - 1));
    }

    public void ShowEnd()
    {
        ClearContentImage();
        line.SetActive(false);
        lineAnim.SetActive(false);
    }

    public IEnumerator loadImage(Image image, Sprite sprite, string url)
    {
        // The default sprite shows while the download runs and stays when the download fails or
        // the url is empty.
        image.sprite = defaultSprite;

        if (url != null && url != string.Empty)
        {
            WWW www = new WWW(url);
            // Polls every 0.2 s to log progress. The following yield then returns at once, because
            // the request is already done.
            while (!www.isDone)
            {
                ManagerDebug.LogWarning("头像加载进度 : " + www.progress);
                yield return new WaitForSeconds(0.2f);
            }

            yield return www;
            if (www.error != null)
            {
                ManagerDebug.LogWarning("头像加载失败 : " + www.error);
                image.sprite = defaultSprite;
                sprite = defaultSprite;

            }
            else
            {
                ManagerDebug.Log(www.bytes.Length + "");
                ManagerDebug.Log(www.texture.width + "    " + www.texture.height);
                // The sprite covers the whole texture with a centred pivot.
                image.sprite = Sprite.Create(www.texture, new Rect(Vector2.zero, new Vector2(www.texture.width,
                www.texture.height)), new Vector2(0.5f, 0.5f));
                sprite = image.sprite;
            }
            www.Dispose();
        } else
        {
            image.sprite = defaultSprite;
            sprite = defaultSprite;
            ManagerDebug.LogWarning("头像加载失败 : 空的的链接地址");
        }

    }

    /// <summary>
    /// 关键函数
    /// </summary>
    /// <param name="gameType"></param>
    /// <param name="nowScore"></param>
    public void ShowHeadIcons(int gameType, int nowScore)
    {
        List<RankInfo> rankInfo = UIManagerMain.GetSingleton().popupRank.GetRankInfo(gameType, nowScore);
        if (rankInfo == null) return;
        if (rankInfo.Count == 0) return;

        // The first entry's score is the target. For example, a target of 120 at score 117 leaves
        // 3, which puts the line at y 390 and hides the preview. A gap of 5 or more shows the
        // preview instead.
        int score = rankInfo[0].score;
        ManagerDebug.Log("设置分数线    " + nowScore + "    " + score);

        //下一个等级的超出分数
        int leftScore = score - nowScore;
        //小于需要的分数才设置
        if (leftScore < 5)
        {
            SetLinePos(rankInfo, leftScore);
            HideNextHeadIcons();
        }else
        {
            ShowNextHeadIcons(rankInfo);
        }
        
    }

    public void ShowNextHeadIcons(List<RankInfo> rankInfo)
    {
        //头像可能已经设置出来了

        if (contentPreShow.GetChild(0).gameObject.activeSelf)
            return;
        const float time = 1;

        // An active child 0 marks the preview as already shown, so a repeated call returns instead
        // of restarting the tween. The start position is reset here so the slide always begins at
        // (-150, 600).
        contentPreShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, 600);

        for (int i = 0; i < contentPreShow.childCount; i++)
        {
            contentPreShow.GetChild(i).gameObject.SetActive(i < rankInfo.Count);
            Image image = contentPreShow.GetChild(i).Find("Image").GetChild(0).GetComponent<Image>();
            if (i < rankInfo.Count)
            {
                Sprite head = UIManagerMain.GetSingleton().mainHall.net.GetHeadByUID(rankInfo[i].uid);
                image.sprite = head == null ? defaultSprite : head;
            }
            // HideNextHeadIcons leaves the images transparent, so this fades them in over the same
            // second as the slide.
            image.DOColor(new Color(1, 1, 1, 1), time);

        }
        contentPreShow.DOLocalMoveX(-350,time).OnComplete(() =>
        {
            // Runs when the slide ends. rankInfo[0] exists because ShowHeadIcons returns early on
            // an empty list.
            Text text = contentPreShow.GetChild(0).Find("Score").GetComponent<Text>();
            text.text = rankInfo[0].score + "";
            text.transform.DOLocalMoveY(-50, 0.3f);
        });
    }

    public void HideNextHeadIcons()
    {
        if (!contentPreShow.GetChild(0).gameObject.activeSelf)
            return;

        for (int i = 0; i < contentPreShow.childCount; i++)
        {
            contentPreShow.GetChild(i).gameObject.SetActive(false);
            Image image = contentPreShow.GetChild(i).Find("Image").GetChild(0).GetComponent<Image>();
            image.sprite = defaultSprite;
            // Alpha 0 prepares the fade-in that ShowNextHeadIcons performs next time.
            image.color = new Color(1, 1, 1, 0);
        }
        contentPreShow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, 600);
        // The score label returns to its origin so its drop to -50 can play again.
        contentPreShow.GetChild(0).Find("Score").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
