/*
 * Fills one leaderboard row from a dictionary of player fields and handles two per-friend actions:
 * sending energy, which is limited by a cooldown, and receiving energy that is waiting. SetShow
 * renames the GameObject to the row's uid, and both the server send call and the PlayerPrefs key
 * "SEND" plus that name depend on it, so SetShow must run before either button is used.
 * ShowTimeCount turns the stored send stamp into remaining seconds, and Update counts them down
 * each frame, deleting the key and refreshing the button once the count passes zero.
 * SetShowPersonal fills the row for the local player from saved game data instead.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ItemRank : MonoBehaviour
{
    Image bg;
    Text labelRank;
    Image imageHead;
    Text labelName;
    Text labelScore;
    Image imageCup;
    Image imageMySelf;
    Button btnSend;
    Button btnReceive;
    Text timeCount;
    Sprite spriteSendEnable, spriteSendDisable;
    /// <summary>
    /// Remaining cooldown in seconds, or -1 once it has expired; it starts at 0, so the first send
    /// is allowed because OnSendClick only blocks values above zero.
    /// </summary>
    float countTime;
    /// <summary>
    /// 72000, the cooldown length in the same units as the stamp difference that Update formats as
    /// seconds, which makes it 20 hours.
    /// </summary>
    int sendCD = 3600 * 20;
    void Awake()
    {
        bg = transform.Find("Bg").GetComponent<Image>();
        labelRank = transform.Find("LabelRank").GetComponent<Text>();
        imageHead = transform.Find("ImageHead").GetComponent<Image>();
        labelName = transform.Find("LabelName").GetComponent<Text>();
        labelScore = transform.Find("LabelScore").GetComponent<Text>();
        imageCup = transform.Find("ImageCup").GetComponent<Image>();
        imageMySelf = transform.Find("ImageMySelf").GetComponent<Image>();
        btnSend = transform.Find("btnSend").GetComponent<Button>();
        btnSend.onClick.AddListener(OnSendClick);
        timeCount = btnSend.transform.GetChild(0).GetComponent<Text>();
        spriteSendEnable = Resources.Load<Sprite>("UI/send");
        spriteSendDisable = Resources.Load<Sprite>("UI/send1");
        btnReceive = transform.Find("btnReceive").GetComponent<Button>();
        btnReceive.onClick.AddListener(OnReceiveClick);
    }

    void Update()
    {
        if (timeCount.gameObject.activeSelf)
        {
            // Example: 3725.4 gives hour 1 and minute 2, shown as "1:02"; under one minute only
            // the seconds show, padded to two digits, so 7.9 shows as "07".
            int hour = (int)countTime / 3600;
            int minute = ((int)countTime % 3600) / 60;
            if (hour == 0 && minute == 0)
            {
                timeCount.text = countTime < 10 ? "0" + (int)countTime : "" + (int)countTime;
            }
            else
            {
                timeCount.text = hour + ":" + (minute < 10 ? "0" + minute : "" + minute);
            }
            countTime -= Time.deltaTime;
            // Deleting the stored stamp makes ShowTimeCount take its no-key branch, which hides
            // the timer and restores the enabled send sprite.
            if (countTime < 0)
            {
                PlayerPrefs.DeleteKey("SEND" + gameObject.name);
                timeCount.gameObject.SetActive(false);
                ShowTimeCount();
            }
        }
    }

    public void OnSendClick()
    {
        // While the cooldown is running, the click does nothing.
        if (countTime > 0)
        {
            return;
        }
        SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
        UIManagerMain.GetSingleton().mainHall.net.SendEnergy(Global.uid, gameObject.name);
        // The stamp is stored as text, and ShowTimeCount parses it back with long.Parse.
        PlayerPrefs.SetString("SEND" + gameObject.name, Global.GetStampNow().ToString());
        ShowTimeCount();
    }

    public void OnReceiveClick()
    {
        ManagerDebug.Log("按钮，接受体力");
        SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
        // Taking this uid off the waiting list makes the next SetShow show the send button instead
        // of the receive button.
        Global.listReceiveEnergy.Remove(gameObject.name);
        btnReceive.gameObject.SetActive(false);
        btnSend.gameObject.SetActive(true);
        ShowTimeCount();
        GameManager.GetSingleton().energyCtrl.AddEnergy(1);
    }

    public void SetShow(Dictionary<string, object> args, int index)
    {
        // args must hold the keys Uid, rank, img, name and score; the dictionary indexer throws
        // for any key that is missing.
        string uid = args["Uid"].ToString();
        // Even and odd rows alternate between two background sprites.
        if (index % 2 == 0)
        {
            bg.sprite = Resources.Load<Sprite>("UI/rank1");
        }
        else
        {
            bg.sprite = Resources.Load<Sprite>("UI/rank2");
        }
        labelRank.text = args["rank"].ToString();
        if (args["img"].ToString() != string.Empty)
        {
            imageHead.sprite = UIManagerMain.GetSingleton().mainHall.net.GetHeadByUID(uid);
        }
        labelName.text = args["name"].ToString();
        labelScore.text = args["score"].ToString();
        // Index 0 looks up "UI/cup1"; ranks with no cup asset get null from Resources.Load, and
        // the cup is hidden.
        Sprite spriteCup = Resources.Load<Sprite>("UI/cup" + (index + 1));
        if (spriteCup == null)
        {
            imageCup.gameObject.SetActive(false);
        }
        else
        {
            imageCup.gameObject.SetActive(true);
            imageCup.sprite = Resources.Load<Sprite>("UI/cup" + (index + 1));
        }
        // This has to come before ShowTimeCount below, because the cooldown key is built from the
        // object's name.
        gameObject.name = uid;
        if (uid != Global.uid)
        {
            // A friend with energy waiting shows only the receive button; otherwise the send
            // button shows with its cooldown state. The local player's own row shows neither.
            btnReceive.gameObject.SetActive(Global.listReceiveEnergy.IndexOf(gameObject.name) != -1);
            btnSend.gameObject.SetActive(!btnReceive.gameObject.activeSelf);
            if (btnSend.gameObject.activeSelf)
            {
                ShowTimeCount();
            }
        }
        else
        {
            btnReceive.gameObject.SetActive(false);
            btnSend.gameObject.SetActive(false);
        }
        // index is 0-based while selfRank is compared as a 1-based rank.
        imageMySelf.gameObject.SetActive(index + 1 == UIManagerMain.GetSingleton().popupRank.selfRank);
    }

    public void ShowTimeCount()
    {
        if (PlayerPrefs.HasKey("SEND" + gameObject.name))
        {
            // Example: 1000 seconds after sending, countTime = 72000 - 1000 = 71000, which Update
            // shows as "19:43". An elapsed time over 72000 gives a negative value that is clamped
            // to -1, so the next Update deletes the key.
            long sendTime = long.Parse(PlayerPrefs.GetString("SEND" + gameObject.name));
            countTime = (int)(Global.GetStampNow() - sendTime);
            countTime = sendCD - countTime;
            countTime = countTime < 0 ? -1 : countTime;
            if (countTime == -1)
            {
                btnSend.GetComponent<Image>().sprite = spriteSendEnable;
            }
            else
            {
                btnSend.GetComponent<Image>().sprite = spriteSendDisable;
            }
            timeCount.gameObject.SetActive(true);
        }
        else
        {
            timeCount.gameObject.SetActive(false);
            btnSend.GetComponent<Image>().sprite = spriteSendEnable;
        }
    }

    /// <summary>
    /// Downloads a head image from url and wraps the whole texture in a centred sprite; on a
    /// download error it logs the error and falls back to the bundled rank_head sprite.
    /// </summary>
    IEnumerator LoadHead(Image imageHead, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (www.error == null)
            {
                imageHead.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                ManagerDebug.Log(www.error);
                imageHead.sprite = Resources.Load<Sprite>("UI/rank_head");
            }
        }
    }

    public void SetShowPersonal()
    {
        labelRank.text = "1";
        labelName.text = Global.userName;
        // The score is looked up in FileData.dicGame under "score" plus the popup's scoreType, and
        // the indexer throws if that key is missing. The rank is always shown as 1 and the first
        // cup is used.
        string key = "score" + UIManagerMain.GetSingleton().popupRank.scoreType;
        ManagerDebug.Log("key : " + key + "\n" + MiniJSONSelf.Json.Serialize(FileData.dicGame));
        labelScore.text = FileData.dicGame[key].ToString();
        imageCup.sprite = Resources.Load<Sprite>("UI/cup1");
    }
}
