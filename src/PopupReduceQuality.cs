/*
 * Asks the player whether to lower graphics quality. Ok sets quality state 2 through the settings
 * popup and saves 2 under "QUALITY"; Cancel deletes the saved "FPS" key. Both close the popup,
 * which shrinks over 0.15 s and deactivates once the tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class PopupReduceQuality : PopupEvent
{

	Button btnOk;
	Button btnCancel;
	Text textDesc;
	Text textOK;
	Text textCancel;
	public void Awake()
	{
		btnOk = transform.Find("Box/ButtonSure").GetComponent<Button>();
		btnCancel = transform.Find("Box/ButtonCancel").GetComponent<Button>();
		textDesc = transform.Find("Box/Text").GetComponent<Text>();
		textOK = transform.Find("Box/ButtonSure/Text").GetComponent<Text>();
		textCancel = transform.Find("Box/ButtonCancel/Text").GetComponent<Text>();

		btnOk.onClick.AddListener(() =>
		{
			SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
			OnOKClick();
		});

		btnCancel.onClick.AddListener(() =>
		{
			SoundController.GetSingleton().StartPlay("Sound/btnclick", false);
			PlayerPrefs.DeleteKey("FPS");
			HideView();
		});

		InitLanguage();

	}

	void OnOKClick()
	{
		UIManagerMain.GetSingleton().popupSetting.SetQualityByState(2);
		PlayerPrefs.SetInt("QUALITY", 2);
		HideView();
	}

	public void ShowView()
	{
		gameObject.SetActive(true);
		// Starts from zero scale so the popup grows into view.
		transform.localScale = Vector3.zero;
		transform.DOScale(Vector3.one, 0.15f);
	}
	public override void HideView()
	{
		transform.DOScale(Vector3.zero, 0.15f).OnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}

	void InitLanguage()
	{
		textDesc.text = ConfigData.language.reduceQuality;
		textOK.text = ConfigData.language.unlockOkBtn;
		textCancel.text = ConfigData.language.unlockCancelBtn;
	}
}
