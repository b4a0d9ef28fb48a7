/*
 * Shows a mailbox popup that lists energy gifts from friends, one row per entry in the FileData
 * receive-energy list. Each row is named by the sender's uid, and the sender's details come from
 * the rank popup. ShowView animates the title, menu and scroll view in, then fills the friend tab.
 * A row's receive button calls ShowAlert, which stores the uid in selectUID. The alert's OK
 * handler later uses that uid to destroy the row, remove it from saved data and add energy.
 * RedPointCtrl keeps the main hall's mail marker in step with whether the list still has entries.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PopupMail : PopupEvent
{
    /// <summary>
    /// Screen aspect compared with a 9:16 layout: 1.0 on a 1080x1920 screen and larger on taller
    /// screens. It is used to place the title at the top edge.
    /// </summary>
    private float screenHeightScale;

    private Transform title;
    private Transform menu;

    private Transform content;

    private Transform scrollView;
    private Button btnBack;
    private Text textDiamond;

    private Transform alert;
    private Text alertMsg;
    private Button alertOk;
    private Button alertCancel;

    /// <summary>
    /// Uid of the gift whose alert is open; ShowAlert sets it and the alert's OK handler reads it.
    /// </summary>
    private string selectUID = string.Empty;

    private Button btnFriend;
    private Button btnSystem;

    private Sprite spriteLight;
    private Sprite spriteDark;

    void Awake()
    {
        // Example: 1080x2340 gives w = 120 and a scale of 2340 / (16 * 120) = 1.21875.
        float w = Screen.width / 9.0f;
        screenHeightScale = Screen.height / (16.0f * w);

        title = transform.Find("Title");
        menu = transform.Find("MenuList");

        btnFriend = menu.Find("BtnFriends").GetComponent<Button>();
        btnSystem = menu.Find("BtnSystem").GetComponent<Button>();

        content = transform.Find("ScrollView/Viewport/Content");
        scrollView = transform.Find("ScrollView");

        btnBack = transform.Find("Title/BtnBack").GetComponent<Button>();
        textDiamond = transform.Find("Title/TextDiamond").GetComponent<Text>();

        btnBack.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            HideView();
        });
        btnFriend.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            ShowFriend();
        });
        btnSystem.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            ShowSystem();
        });

        spriteLight = Resources.Load<Sprite>("UI/mailLight");
        spriteDark = Resources.Load<Sprite>("UI/mailDark");

        alert = transform.Find("Alert");
        alertMsg = alert.Find("Desc").GetComponent<Text>();

        alertOk = alert.Find("BtnSure").GetComponent<Button>();
        alertCancel = alert.Find("BtnCancel").GetComponent<Button>();

        alertCancel.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            HideAlert();
        });

        alertOk.onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick");
            // InitData names each row after its uid, so the selected uid locates the row to
            // remove.
            GameObject mailItem = content.Find(selectUID).gameObject;
            if (mailItem != null)
            {
                Destroy(mailItem);
            }

            FileData.RemoveFromReceiveEnergyList(selectUID);
            // The energy granted is a fixed 1, whatever num was shown in the alert text.
            GameManager.GetSingleton().energyCtrl.AddEnergy(1);

            // Runs after the uid is removed, so the mail marker reflects the shortened list.
            RedPointCtrl();

            HideAlert();
        });

        // Starts hidden, so the alert appears only after a row's receive button is pressed.
        HideAlert();
        InitLanguage();
    }

    public void ShowAlert(string uid, string name, int num)
    {
        ManagerDebug.Log("ToShowAlert");
        selectUID = uid;
        alertMsg.text = "Your friend " + name + " give you " + num + " energy!";
        alert.gameObject.SetActive(true);
    }


    public void HideAlert()
    {
        alert.gameObject.SetActive(false);
    }

    public void ShowView()
    {
        textDiamond.text = FileData.GetDiamond().ToString();

        // Both start at zero scale so the tweens below grow them from nothing.
        scrollView.localScale = Vector3.zero;
        menu.localScale = Vector3.zero;
        gameObject.SetActive(true);

        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
        title.DOLocalMoveY(607, 0.2f);
        // With a scale of 1.0 the target is 1334 * 1.0 / 2 - 60 = 607; with 1.21875 it is about
        // 752.9.
        title.DOLocalMoveY(1334 * screenHeightScale / 2 - 60, 0.2f);

        scrollView.DOScale(Vector3.one, 0.15f);
        menu.DOScale(Vector3.one, 0.15f);

        ShowFriend();
    }

    public override void HideView()
    {
        // Mirrors ShowView: the title is sent to 60 above half the scaled 1334 height, so it
        // slides out upward.
        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -60);
        title.DOLocalMoveY(1334 * screenHeightScale / 2 + 60, 0.15f);

        menu.DOScale(Vector3.zero, 0.15f);

        // Deactivation and the main hall's animation wait until the scroll view tween completes.
        scrollView.DOScale(Vector3.zero, 0.15f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            UIManagerMain.GetSingleton().mainHall.InitAnim();
        });
    }

    public void ClearContent()
    {
        // Unity's Destroy takes effect at the end of the frame, so destroyed rows are still
        // children until then.
        foreach (Transform child in content)
        {
            Destroy(child.gameObject);
        }
    }

    public void ShowFriend()
    {
        btnFriend.GetComponent<Image>().sprite = spriteLight;
        btnSystem.GetComponent<Image>().sprite = spriteDark;
        ClearContent();

        InitData();
    }

    public void ShowSystem()
    {
        btnFriend.GetComponent<Image>().sprite = spriteDark;
        btnSystem.GetComponent<Image>().sprite = spriteLight;
        // The system tab only clears the list and adds no rows.
        ClearContent();
    }

    public void InitData()
    {
        ManagerDebug.Log("PopupMain InitData");
        ClearContent();

        // The list holds sender uids. A value that is null or not a List<object> ends the build
        // early, before RedPointCtrl runs.
        List<object> lstReceiveEnergy = FileData.dicGame[FileData.receiveEnergyList] as List<object>;
        if (lstReceiveEnergy == null)
        {
            ManagerDebug.Log("没有收到好友赠送的体力");
            return;
        }

        GameObject mailItem = Resources.Load<GameObject>("Component/ItemMail");
        for (int i = 0; i < lstReceiveEnergy.Count; i++)
        {
            GameObject go = Instantiate(mailItem);
            go.name = lstReceiveEnergy[i].ToString();
            go.transform.SetParent(content);
            go.transform.localScale = Vector3.one;
            // A sender the rank popup cannot find keeps the prefab's default texts and gets no
            // receive listener.
            RankInfo info = UIManagerMain.GetSingleton().popupRank.getRankInfoByUID(lstReceiveEnergy[i].ToString());
            if (info != null)
            {
                ManagerDebug.Log(info.name + "    " + info.rank + "    " + info.score);
                go.transform.Find("LabelName").GetComponent<Text>().text = info.name;
                go.transform.Find("LabelMsg").GetComponent<Text>().text = ConfigData.language.wordGiveYouEnergy;
                go.transform.Find("ImageHead").GetComponent<Image>().sprite = UIManagerMain.GetSingleton().mainHall.net.GetHeadByUID(info.uid);
                Image bg = go.transform.Find("Bg").GetComponent<Image>();
                // The background alternates by list index, and the index also counts rows without
                // rank info.
                if (i % 2 == 0)
                {
                    bg.sprite = Resources.Load<Sprite>("UI/rank1");
                }
                else
                {
                    bg.sprite = Resources.Load<Sprite>("UI/rank2");
                }
                // info is declared inside the loop, so each button's closure keeps its own sender.
                go.transform.Find("btnReceive").GetComponent<Button>().onClick.AddListener(delegate
                {
                    ManagerDebug.Log("ToReceive");
                    ShowAlert(info.uid, info.name, 1);
                });
            }
        }

        RedPointCtrl();
    }

    public void RedPointCtrl()
    {
        List<object> lstReceiveEnergy = FileData.dicGame[FileData.receiveEnergyList] as List<object>;

        // Any remaining entry shows the main hall's mail marker; an empty list hides it.
        if (lstReceiveEnergy.Count > 0)
        {
            UIManagerMain.GetSingleton().mainHall.ShowMailPoint();
        }
        else
        {
            UIManagerMain.GetSingleton().mainHall.HideMailPoint();
        }
    }

    private void InitLanguage()
    {
        title.Find("Text").GetComponent<Text>().text = ConfigData.language.wordMailBox;
        btnFriend.transform.Find("Text").GetComponent<Text>().text = ConfigData.language.wordFriends;
        btnSystem.transform.Find("Text").GetComponent<Text>().text = ConfigData.language.wordSystem;
    }

}
