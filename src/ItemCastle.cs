/*
 * Drives one castle entry in a list. SetShow stores the castle, its mode type and its index and
 * picks a completed or not-completed sprite, and a click starts that castle. The click plays a
 * sound, initialises the game with the stored mode and castle, selects theme 0 and loads it,
 * replays the main hall animation and hides the level popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCastle : MonoBehaviour
{
    private Text textName;
    private Image imageSelf;
    private GameObject imageSelect;
    private Castle config;
    private int modeType;
    private int gameIndex;
    private void Awake()
    {
        textName = transform.Find("TextName").GetComponent<Text>();
        imageSelf = transform.GetComponent<Image>();
        imageSelect = transform.Find("ImageSelect").gameObject;
        imageSelect.SetActive(false);

        // The listener reads config and modeType at click time, so it uses whatever SetShow stored
        // last.
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            GameManager.GetSingleton().game.Init(0, modeType, null, config);
            FileData.SetSelectTheme(0);
            GameManager.GetSingleton().LoadTheme();
            UIManagerMain.GetSingleton().mainHall.InitAnim();
            UIManagerMain.GetSingleton().popupTollGate.HideView();
        });
    }
    public void SetShow(Castle config,int isComplete,int modeType,int gameIndex)
    {        
        this.config = config;
        this.modeType = modeType;
        this.gameIndex = gameIndex;
        textName.text = config.name;
        if (isComplete > 0)
        {
            imageSelf.sprite = Resources.Load<Sprite>("UI/level_yes");
        }
        else
        {
            imageSelf.sprite = Resources.Load<Sprite>("UI/level_no");
        }
    }
}
