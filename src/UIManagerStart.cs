/*
 * Runs the startup scene. It keeps shared audio and utility objects across scene loads, seeds
 * missing progress counters in PlayerPrefs, and loads the game configuration. Once the
 * configuration arrives it shows a second splash image and switches to the "main" scene. The order
 * matters: the counters exist before config loads, and the scene change happens only from the
 * config callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MiniJSONSelf;

public class UIManagerStart : MonoBehaviour
{
    private static UIManagerStart mng;

    public Image startImage;
    public Sprite miviNix;
    public Sprite selrivan;

    private string configPath;

    private GameObject mask1;

    public static UIManagerStart GetSingleton()
    {
        return UIManagerStart.mng;
    }

    private void Awake()
    {
        if (UIManagerStart.mng == null)
        {
            UIManagerStart.mng = this;
        }

        // These objects are found by name and kept alive so they carry over into the "main" scene.
        DontDestroyOnLoad(GameObject.Find("GameObject"));
        DontDestroyOnLoad(GameObject.Find("Reporter"));

        DontDestroyOnLoad(GameObject.Find("Music"));
        DontDestroyOnLoad(GameObject.Find("Sound"));
        DontDestroyOnLoad(GameObject.Find("OtherSound1"));
        DontDestroyOnLoad(GameObject.Find("OtherSound2"));
        DontDestroyOnLoad(GameObject.Find("OtherSound3"));
        DontDestroyOnLoad(GameObject.Find("OtherSound4"));
        DontDestroyOnLoad(GameObject.Find("OtherSound5"));
    }

    private void Start()
    {
        PopupCommon.GetSingleton().BandingAlpha();
        PopupCommon.GetSingleton().gameObject.SetActive(false);

        // Seeds the counters with 0 when absent. PopupUnlock reads several of them with
        // PlayerPrefs.GetInt to show unlock progress.
        if (!PlayerPrefs.HasKey("jumpCount"))
        {
            PlayerPrefs.SetInt("jumpCount", 0);
        }
        if (!PlayerPrefs.HasKey("normalMileScore"))
        {
            PlayerPrefs.SetInt("normalMileScore", 0);
        }
        if (!PlayerPrefs.HasKey("scoreCount"))
        {
            PlayerPrefs.SetInt("scoreCount", 0);
        }
        if (!PlayerPrefs.HasKey("perfectCount"))
        {
            PlayerPrefs.SetInt("perfectCount", 0);
        }
        if (!PlayerPrefs.HasKey("perfectJumpCount"))
        {
            PlayerPrefs.SetInt("perfectJumpCount", 0);
        }
        if (!PlayerPrefs.HasKey("themeBuyIndex"))
        {
            PlayerPrefs.SetString("themeBuyIndex", string.Empty);
        }

        // The loader calls back with the parsed config, and the rest of startup continues in
        // LoadConfigCallback.
        ConfigLoader.GetSingleton().LoadConfig(LoadConfigCallback);
    }

    private void LoadConfigCallback(Dictionary<string, object> args)
    {
        ConfigData.Init(args);

        // Start has already seeded normalMileScore when absent, so on this path the else branch
        // runs and the saved value (0 on a first launch) replaces the configured mileScore.
        if (!PlayerPrefs.HasKey("normalMileScore"))
        {
            PlayerPrefs.SetInt("normalMileScore", ConfigData.normalMode.mileScore);
        }
        else
        {
            ConfigData.normalMode.mileScore = PlayerPrefs.GetInt("normalMileScore");
        }

        // Called only after ConfigData.Init, unlike the earlier PopupCommon setup in Start.
        PopupCommon.GetSingleton().SetBtnText();

        StartCoroutine(ieToGame());
    }


    System.Collections.IEnumerator ieToGame()
    {
        // The first splash stays for one second, then the second sprite shows at its native size
        // for another second before the main scene loads.
        yield return new WaitForSeconds(1);
        startImage.sprite = selrivan;
        startImage.SetNativeSize();
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("main");
    }
}
