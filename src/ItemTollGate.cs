/*
 * A clickable theme card in the toll-gate popup. SetConfig fills it with a name, a picture, and
 * the week and history scores that FileData holds for its theme index, and marks it as in use when
 * that index is the selected theme. Clicking it saves the theme as selected, reloads the theme
 * through GameManager, restarts the main hall animation and hides the popup. SetShow and SetTheme
 * are other ways to set its label and data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTollGate : MonoBehaviour
{
    Text textName;
    Text textScore;
    Text textHistoryScore;
    string picName;
    int theme;
    Image imageSelf;
    GameObject imageSelect;
    TollGate config;
    int modeType, gameIndex;
    Text textWeekBest;
    Text textHistoryBest;
    Text textInUse;
    string checkPointName;

    void Awake()
    {
        textName = transform.Find("TextName").GetComponent<Text>();
        textScore = transform.Find("Score/textScore").GetComponent<Text>();
        textHistoryScore = transform.Find("scoreHistory").GetComponent<Text>();
        imageSelf = transform.GetComponent<Image>();
        imageSelect = transform.Find("textSelect").gameObject;
        imageSelect.SetActive(false);
        textWeekBest = transform.Find("descWeek").GetComponent<Text>();
        textHistoryBest = transform.Find("descHistory").GetComponent<Text>();
        textInUse = transform.Find("textSelect").GetComponent<Text>();
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            // theme comes from the last SetTheme or SetConfig call, and stays 0 if neither has
            // run.
            FileData.SetSelectTheme(theme);
            GameManager.GetSingleton().LoadTheme();
            UIManagerMain.GetSingleton().mainHall.InitAnim();
            UIManagerMain.GetSingleton().popupTollGate.HideView();
        });
        InitLanguage();
    }

    public void SetShow(TollGate config, int isComplete, int modeType, int gameIndex)
    {
        this.config = config;
        this.modeType = modeType;
        this.gameIndex = gameIndex;
        textName.text = config.name;
        // The sprite path uses picName as an earlier SetConfig left it; SetShow does not set
        // picName itself.
        imageSelf.sprite = Resources.Load<Sprite>("UI/" + picName);
    }

    public void SetTheme(int theme)
    {
        this.theme = theme;
        // Shows a 1-based number after a fixed prefix, so theme 0 is shown as number 1.
        textName.text = "模式" + (theme + 1);
    }

    public void SetConfig(int theme, string tollGateName, string picName, string checkPointName)
    {
        this.theme = theme;
        textName.text = tollGateName;
        this.picName = picName;
        this.checkPointName = checkPointName;
        imageSelf.sprite = Resources.Load<Sprite>("UI/" + this.picName);
        textScore.text = FileData.GetScore(theme).ToString();
        textHistoryScore.text = FileData.GetHistoryScore(theme).ToString();
        // Only the card whose theme matches the saved selection shows the in-use marker.
        imageSelect.SetActive(FileData.GetSelectTheme() == theme);
    }
    private void InitLanguage()
    {
        textWeekBest.text = ConfigData.language.wordWeekBest;
        textHistoryBest.text = ConfigData.language.wordHistoryBest;
        textInUse.text = ConfigData.language.wordInUse;
    }
}
