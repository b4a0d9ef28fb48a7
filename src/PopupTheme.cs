/*
 * Character-selection panel. Each ShowView rebuilds a grid of ItemTheme entries from
 * ConfigData.characters, highlights the current pick and shows how many characters are unlocked.
 * ChangeSelect moves only the highlight and the pending characterType. Nothing is saved until
 * HideView's shrink finishes; then the choice is stored, the theme is reloaded and the main hall
 * animation restarts. itemThemes holds unlocked characters first and the sorted locked ones after,
 * and GetItemThemeByClientId searches it by clientId. The scroll view is enabled only while the
 * panel is fully shown.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupTheme : PopupEvent
{
    /// <summary>
    /// Screen height divided by the height of a 9:16 screen of the same width, used to place the
    /// title against a 1334-unit reference height.
    /// </summary>
    private float screenHeightScale;
    private Transform title;
    private Text labelTitle;

    private Text textCount;
    private Text textDiamond;

    private ScrollRect scrollView;
    private Transform content;

    /// <summary>
    /// Prefab loaded once in Awake and instantiated for each character on every InitView.
    /// </summary>
    private UnityEngine.Object itemThemeObj;

    /// <summary>
    /// Resized to the character count on each InitView, with unlocked characters in the low
    /// indices.
    /// </summary>
    private ItemTheme[] itemThemes;
    /// <summary>
    /// The pending choice: ChangeSelect changes it, and it is written to FileData only in HideView.
    /// </summary>
    public int characterType = 0;

    private void Awake()
    {
        float scale = Screen.width / 9f;
        screenHeightScale = (Screen.height) / (scale * 16);

        title = transform.Find("Title");
        labelTitle = transform.Find("Title/Text").GetComponent<Text>();

        textCount = transform.Find("TextCount").GetComponent<Text>();
        textDiamond = transform.Find("Title/TextDiamond").GetComponent<Text>();

        scrollView = transform.Find("ScrollView").gameObject.GetComponent<ScrollRect>();
        content = transform.Find("ScrollView/Content");

        itemThemeObj = Resources.Load("Component/ItemTheme");
        // Kept off until the open animation ends, so the list cannot be scrolled while it is
        // scaling.
        scrollView.enabled = false;

        labelTitle.text = ConfigData.language.themeTitle;
        transform.Find("Title/BtnBack").GetComponent<Button>().onClick.AddListener(() => { SoundController.GetSingleton().StartPlay("Sound/btnclick"); HideView(); });
    }

    public void ShowView()
    {
        InitView();
        gameObject.SetActive(true);
        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
        title.DOLocalMoveY((1334 * screenHeightScale) / 2 - 60, 0.2f);

        textCount.transform.localScale = Vector3.zero;
        textCount.transform.DOScale(Vector3.one, 0.2f);

        scrollView.transform.localScale = Vector3.zero;
        scrollView.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnComplete(() => { scrollView.enabled = true; });
        //解除红点（就算是不改变选中的角色，也会将红点取消）
        PlayerPrefs.SetString(FileData.GetCharacterType().ToString(), "0");
        // Refreshes the main hall's indicator after the flag is cleared.
        UIManagerMain.GetSingleton().mainHall.CheckRolePoint();
    }

    public override void HideView()
    {
        scrollView.enabled = false;
        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -60);
        title.DOLocalMoveY((1334 * screenHeightScale) / 2 + 60, 0.15f);

        textCount.transform.DOScale(Vector3.zero, 0.15f);
        scrollView.transform.DOScale(Vector3.zero, 0.15f).OnComplete(
            () =>
            {
                // Compared before SetCharacterType overwrites the saved value, so only a changed
                // character sets initShowWinAnim.
                if(FileData.GetCharacterType()!=characterType)
                {
                    ConfigData.initShowWinAnim = true;
                }
                UIManagerMain.GetSingleton().mainHall.InitAnim();
                FileData.SetCharacterType(characterType);
                // LoadTheme runs after the new type has been saved.
                GameManager.GetSingleton().LoadTheme();
                gameObject.SetActive(false);
            });
    }

    /// <summary>
    /// 根据主题Config生成主题UI
    /// </summary>
    public void InitView()
    {
        ClearContent();
        textDiamond.text = FileData.GetDiamond().ToString();

        // Every slot gets filled: the locked loop writes from listUnlock.Count to the end, and the
        // unlocked loop writes from 0.
        itemThemes = new ItemTheme[ConfigData.characters.Length];

        int count = 0;

        List<Character> listUnlock = new List<Character>();
        List<Character> listLock = new List<Character>();
        for (int i = 0; i < ConfigData.characters.Length; i++)
        {
            // A character counts as unlocked when it has been bought or its unlockType is 0; all
            // others go to the locked list.
            if(FileData.hasBuyRole(ConfigData.characters[i].clientId.ToString())||ConfigData.characters[i].unlockType==0)
            {
                ManagerDebug.Log(ConfigData.characters[i].clientId+ " 解锁");
                listUnlock.Add(ConfigData.characters[i]);
            }
            else
            {
                listLock.Add(ConfigData.characters[i]);
            }
        }        

        // Locked characters are ordered by unlockNum ascending, so 50, 10, 30 becomes 10, 30, 50.
        listLock.Sort((a, b) =>
        {
            return a.unlockNum.CompareTo(b.unlockNum);
        });

        // Locked items are parented first, so they come before unlocked ones among content's
        // children, while their array slots come after; with 3 unlocked and 2 locked, the locked
        // ones take indices 3 and 4.
        for (int i = listUnlock.Count;i<  listLock.Count+ listUnlock.Count; i++)
        {
            GameObject itemObj = GameObject.Instantiate(itemThemeObj) as GameObject;
            itemObj.name = "theme" + listLock[i - listUnlock.Count].clientId;
            itemObj.transform.SetParent(content);
            itemObj.transform.localScale = Vector3.one;

            itemThemes[i] = itemObj.GetComponent<ItemTheme>();
            // The count adds up what SetShow reports rather than list membership, and SetShow also
            // receives the array index.
            bool isUnlock = itemThemes[i].SetShow(listLock[i - listUnlock.Count], i);

            if (isUnlock)
            {
                count++;
            }
            itemThemes[i].SetSelect(false);
        }

        for (int i = 0; i < listUnlock.Count; i++)
        {
            GameObject itemObj = GameObject.Instantiate(itemThemeObj) as GameObject;
            itemObj.name = "_theme" + listUnlock[i].clientId;

            itemObj.transform.SetParent(content);
            itemObj.transform.localScale = Vector3.one;

            itemThemes[i] = itemObj.GetComponent<ItemTheme>();
            bool isUnlock = itemThemes[i].SetShow(listUnlock[i], i);

            if (isUnlock)
            {
                count++;
            }
            itemThemes[i].SetSelect(false);
        }

        // A saved value of 0 means no character has been chosen yet, so the first unlocked
        // character in config order is picked.
        if (FileData.GetCharacterType() == 0)
        {
            SetDefaultCharacter();
        }
        else
        {
            characterType = FileData.GetCharacterType();
            GetItemThemeByClientId(characterType).SetSelect(true);
        }

        // For example, this reads "3/8" when SetShow reports 3 of 8 characters as unlocked.
        textCount.text = count + "/" + ConfigData.characters.Length;

        // Asks Unity to unload assets that are no longer referenced after the grid is rebuilt.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 新手主题
    /// </summary>
    private void SetDefaultCharacter()
    {
        itemThemes[0].SetSelect(true);
        characterType = itemThemes[0].GetCharacterInfo().clientId;
        // Picking the default also resets the selected theme to 0.
        FileData.SetSelectTheme(0);
    }

    /// <summary>
    /// 清空生成的主题UI
    /// </summary>
    private void ClearContent()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            Destroy(content.GetChild(i).gameObject);
        }
    }

    public void ChangeSelect(int newSelectTheme)
    {
        ManagerDebug.Log("new : " + newSelectTheme + "    old : " + characterType);
        // Reselecting the current id changes nothing.
        if (newSelectTheme == characterType)
        {
            return;
        }
        // The old highlight is cleared before the new one is set, and both ids must exist in
        // itemThemes.
        GetItemThemeByClientId(characterType).SetSelect(false);
        GetItemThemeByClientId(newSelectTheme).SetSelect(true);

        characterType = newSelectTheme;

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 从itemThemes里面讼获取指定characterType的来
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ItemTheme GetItemThemeByClientId(int id)
    {
        // Linear scan that returns null when no entry has the id.
        for (int i = 0; i < itemThemes.Length; i++)
        {
            if (itemThemes[i].GetCharacterInfo().clientId == id)
            {
                return itemThemes[i];
            }
        }
        return null;
    }
}
