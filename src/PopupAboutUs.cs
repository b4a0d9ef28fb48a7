/*
 * Shows an about panel that pops from zero to full scale in 0.15 s and shrinks back before
 * deactivating. Its back button closes it, and its web button opens a browser.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PopupAboutUs : PopupEvent
{
    public Button btnQuit;
    public Button btnWeb;

    public Text textLogo;

    private void Awake()
    {
        btnQuit = transform.Find("Title/BtnBack").GetComponent<Button>();
        btnWeb = transform.Find("Content/ImageWeb").GetComponent<Button>();

        textLogo = transform.Find("logo").GetComponent<Text>();

        btnQuit.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            HideView();
        });
        btnWeb.onClick.AddListener(delegate ()
        {
            SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
            Application.OpenURL("http://" + btnWeb.transform.Find("Text").GetComponent<Text>().text);
        });
    }

    public void ShowView()
    {
        transform.localScale = Vector2.zero;
        gameObject.SetActive(true);
        transform.DOScale(Vector2.one, 0.15f);
    }

    public override void HideView()
    {
        transform.DOScale(Vector2.zero, 0.15f).OnComplete(delegate ()
        {
            gameObject.SetActive(false);
        });
    }

}
