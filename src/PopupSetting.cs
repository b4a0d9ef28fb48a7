/*
 * Quality-settings popup: three toggles in one toggle group pick high, normal or low graphics, and
 * the OK button applies and saves the choice. Awake caches the controls, wires the button and
 * fills in localized labels. ShowView restores the saved choice into the toggles before scaling
 * the box in. OnOKClick turns the checked toggle's child index into a state from 0 to 2, and
 * SetQualityByState applies the matching QualitySettings and stores the state under the "QUALITY"
 * PlayerPrefs key. Reading and restoring both go by child index, so the toggles under the group
 * must stay in high, normal, low order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PopupSetting : PopupEvent
{
    private Button btnOK;

    /// <summary>
    /// 画质设置
    /// </summary>
    private ToggleGroup toggleGroup;

    private Toggle toggleHighQuality;
    private Toggle toggleNormalQuality;
    private Toggle toggleLowQuality;

    private Text textHighQuality;
    private Text textNormalQuality;
    private Text textLowQuality;
    private Text textTitle;
    private Text textOK;

    private void Awake()
    {
        btnOK = transform.Find("Box/Button").GetComponent<Button>();

        toggleGroup = transform.Find("Box/ToggleGroup").GetComponent<ToggleGroup>();
        toggleHighQuality = transform.Find("Box/ToggleGroup/ToggleHigh").GetComponent<Toggle>();
        toggleNormalQuality = transform.Find("Box/ToggleGroup/ToggleNormal").GetComponent<Toggle>();
        toggleLowQuality = transform.Find("Box/ToggleGroup/ToggleLow").GetComponent<Toggle>();

        textHighQuality = toggleHighQuality.transform.Find("Label").GetComponent<Text>();
        textNormalQuality = toggleNormalQuality.transform.Find("Label").GetComponent<Text>();
        textLowQuality = toggleLowQuality.transform.Find("Label").GetComponent<Text>();

        textTitle = transform.Find("Box/Title").GetComponent<Text>();
        textOK = btnOK.transform.Find("Text").GetComponent<Text>();

        // Every OK press plays the click sound before the choice is applied.
        btnOK.onClick.AddListener(() => { SoundController.GetSingleton().StartPlay("Sound/btnclick"); OnOKClick(); });

        InitLanguage();
    }

    public void OnOKClick()
    {
        // Stays 0 when no toggle is on, so an empty selection falls back to high quality.
        int state = 0;
        for (int i = 0; i < toggleGroup.transform.childCount; i++)
        {
            // The first checked child wins, and its index becomes the state; for example, the
            // third child being on gives state 2 (low).
            if (toggleGroup.transform.GetChild(i).GetComponent<Toggle>().isOn)
            {
                state = i;
                break;
            }
        }

        SetQualityByState(state);
        HideView();
        ManagerDebug.Log(state.ToString());
    }

    public void SetQualityByState(int state)
    {
        if (state == 0)
        {
            SetHigh();
        }
        else if (state == 1)
        {
            SetNormal();
        }
        else if (state == 2)
        {
            SetLow();
        }

        // The state is saved even when it is outside 0 to 2, and in that case no quality setting
        // was changed.
        PlayerPrefs.SetInt("QUALITY", state);
    }

    private void InitSettingToggle()
    {
        if (PlayerPrefs.HasKey("QUALITY"))
        {
            int savedState = PlayerPrefs.GetInt("QUALITY");

            for (int i = 0; i < toggleGroup.transform.childCount; i++)
            {
                // Each toggle is on only if its index matches the saved state, so a saved 1 checks
                // the normal toggle and clears the other two; with no saved key, the toggles keep
                // their current states.
                toggleGroup.transform.GetChild(i).GetComponent<Toggle>().isOn = (i == savedState);
            }
        }
    }

    

    /// <summary>
    /// 高画质
    /// </summary>
    private void SetHigh()
    {
        // All three presets turn off vsync and shadows. They differ in anti-aliasing (4, 2 or 0
        // samples, set only on Android) and in anisotropic filtering (on for high and normal, off
        // for low).
        QualitySettings.vSyncCount = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            QualitySettings.antiAliasing = 4;
        }
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        QualitySettings.shadows = ShadowQuality.Disable;
    }

    /// <summary>
    /// 标准画质
    /// </summary>
    private void SetNormal()
    {
        QualitySettings.vSyncCount = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            QualitySettings.antiAliasing = 2;
        }
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        QualitySettings.shadows = ShadowQuality.Disable;
    }

    /// <summary>
    /// 低画质
    /// </summary>
    private void SetLow()
    {
        QualitySettings.vSyncCount = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            QualitySettings.antiAliasing = 0;
        }
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        QualitySettings.shadows = ShadowQuality.Disable;
    }


    public void ShowView()
    {  
        InitSettingToggle();

        // Starting from zero scale lets the 0.15 s tween grow the box from nothing once the object
        // is active.
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        transform.DOScale(Vector3.one, 0.15f);
    }

    public override void HideView()
    {
        // Deactivation waits for the shrink tween to finish, so the animation plays out fully.
        transform.DOScale(Vector3.zero, 0.15f).OnComplete(
            () =>
            {
                gameObject.SetActive(false);
            });
    }



    private void InitLanguage()
    {
        textHighQuality.text = ConfigData.language.wordHigh;
        textNormalQuality.text = ConfigData.language.wordNormal;
        textLowQuality.text = ConfigData.language.wordLow;

        textTitle.text = ConfigData.language.wordQualitySetting;
        textOK.text = ConfigData.language.wordOk;
    }
}
