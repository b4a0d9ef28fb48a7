/*
 * Builds and animates a level-select popup holding three entries (mountain, island and castle)
 * taken from ConfigData. Awake resolves child UI by path and wires the back button. ShowView
 * rebuilds the entries through InitView, then slides the title in and scales the scroll view up
 * from zero. HideView reverses the animation, and only once the shrink tween completes does it
 * restart the main hall animation and deactivate the popup. The scroll view stays disabled
 * whenever it is not fully shown, so it cannot be dragged mid-tween.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupTollGate : PopupEvent
{
    private float screenHeightScale;
    private Transform title;
    private Text labelTitle;
    private ScrollRect scrollView;
    private Transform content;
    private Button btnLeft;
    private Button btnRight;
    private Transform selectGroup;
    private Toggle[] selectToggles;

    private Coroutine scrollViewCoroutine;

    public int selectIndex;

    private float downTime;

    private float downValue;

    private void Awake()
    {
        // Ratio of the real screen height to a 16:9 height at the same width. A 1080x1920 screen
        // gives 1920/1920 = 1.0, and a 1080x2340 screen gives 2340/1920 = 1.21875.
        this.screenHeightScale = Screen.height / (16f * (Screen.width / 9f));
        this.title = base.transform.Find("Title");
        this.labelTitle = base.transform.Find("Title/Text").GetComponent<Text>();
        this.scrollView = base.transform.Find("ScrollView").GetComponent<ScrollRect>();
        this.content = base.transform.Find("ScrollView/Content");
        this.btnLeft = base.transform.Find("BtnLeft").GetComponent<Button>();
        this.btnRight = base.transform.Find("BtnRight").GetComponent<Button>();
        this.selectGroup = base.transform.Find("SelectGroup");
        this.labelTitle.text = ConfigData.language.tollGateTitle;
        Button btnBack = base.transform.Find("Title/BtnBack").GetComponent<Button>();
        btnBack.onClick.AddListener(delegate
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick",false);
            this.HideView();
        });
    }

    public void ShowView(int selectIndex=0)
    {
        this.InitView();
        base.gameObject.SetActive(true);
        this.title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 60f);
        // The title starts at y 60 and tweens to half of a 1334-unit height scaled by
        // screenHeightScale, minus 60. At scale 1.0 that is 667 - 60 = 607 over 0.2s.
        this.title.DOLocalMoveY(1334f * this.screenHeightScale / 2f - 60f, 0.2f);
        this.scrollView.transform.localScale = Vector3.zero;
        this.scrollView.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            // Scrolling is re-enabled only after the pop-in finishes, which undoes the disable in
            // HideView.
            this.scrollView.enabled = true;
        });
    }

    public override void HideView()
    {
        this.scrollView.enabled = false;
        this.title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -60f);
        // Mirrors ShowView but 60 units higher. At scale 1.0 the target is 667 + 60 = 727.
        this.title.DOLocalMoveY(1334f * this.screenHeightScale / 2f + 60f, 0.15f);
        this.scrollView.transform.DOScale(Vector3.zero, 0.15f).OnComplete(delegate
        {
            // Runs only after the 0.15s shrink has completed, so the hall animation does not
            // overlap the closing popup.
            UIManagerMain.GetSingleton().mainHall.InitAnim();
            base.gameObject.SetActive(false);
        });
    }

    private void InitView()
    {
        // Old entries are cleared first because InitView runs on every ShowView and would
        // otherwise stack duplicates.
        this.ClearContent();
        this.ClearToggle();
        GameObject obj = Resources.Load("Component/ItemTollGate") as GameObject;

        // The first argument is the entry type passed to ItemTollGate.SetConfig. Entries are added
        // top to bottom as type 2, 1, 0, each with its localized word, a picture and a name from
        // the matching config mode.
        this.CreateItemTollGate(obj, 2, ConfigData.language.wordMountain, ConfigData.tollGateModes[0].picName, ConfigData.tollGateModes[0].name);
        this.CreateItemTollGate(obj, 1, ConfigData.language.wordIsland, ConfigData.normalMode.picName, ConfigData.normalMode.name);
        this.CreateItemTollGate(obj, 0, ConfigData.language.wordCastle, ConfigData.castleModes[0].picName, ConfigData.castleModes[0].name);
        // The content height is fixed for exactly these three entries and is not computed from the
        // child count.
        this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 1190f);
        // Frees assets no longer referenced after the prefab load and the destruction of the
        // previous entries.
        Resources.UnloadUnusedAssets();
    }

    private void CreateItemTollGate(GameObject obj, int type, string name, string picName, string checkPointName)
    {
        ItemTollGate item = UnityEngine.Object.Instantiate<GameObject>(obj).GetComponent<ItemTollGate>();
        item.transform.SetParent(this.content);
        // SetParent keeps the world transform by default, which can leave a non-unit local scale
        // under the content, so the scale is reset afterwards.
        item.transform.localScale = Vector3.one;
        item.SetConfig(type, name, picName, checkPointName);
    }

    private void ClearContent()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink while looping
        // and every child is visited.
        for (int i = 0; i < this.content.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.content.GetChild(i).gameObject);
        }
    }

    private void ClearToggle()
    {
        for (int i = 0; i < this.selectGroup.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.selectGroup.GetChild(i).gameObject);
        }
    }
}
