/*
 * Scene-wide singleton that, in Awake, adds the controller components to scene objects found by
 * name and creates the Game component. Other scripts reach all of these through GetSingleton.
 * Start loads the selected theme's ground, sky, character, fog and ambient colours. StartGame
 * reads the saved gate index and theme, initializes Game with them and starts the round. Update
 * adds editor test keys and handles the Android back button, and data is saved on quit and on
 * pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;


//全局游戏流程控制
public class GameManager : MonoBehaviour
{
    //组件
    public CameraCtrl cameraCtrl;
    public LineCtrl lineCtrl;
    public CubeCtrl cubeCtrl;
    public CastleFloorCtrl castleFloorCtrl;
    public CharacterCtrl characterCtrl;
    public ICharacterCtrl iCharacterCtrl;
    public ShopCtrl shopCtrl;                    //金币
    public EnergyCtrl energyCtrl;                //体力

    Transform groundContent;

    //游戏
    public Game game;
    static GameManager mng;
    public static GameManager GetSingleton()
    {
        return mng;
    }

    void Awake()
    {
        // Only the first instance becomes the singleton; a later one still adds its components,
        // but GetSingleton keeps returning the first.
        if (mng == null)
            mng = this;
        cameraCtrl = GameObject.Find("Main Camera").AddComponent<CameraCtrl>();
        lineCtrl = GameObject.Find("LineCanvas/MileLine").AddComponent<LineCtrl>();
        cubeCtrl = GameObject.Find("CubeContent").AddComponent<CubeCtrl>();
        castleFloorCtrl = GameObject.Find("CastleContent").AddComponent<CastleFloorCtrl>();
        characterCtrl = GameObject.Find("Character").AddComponent<CharacterCtrl>();
        // The castle and cube character controllers are attached disabled, alongside
        // CharacterCtrl.
        GameObject.Find("Character").AddComponent<CharacterCtrlCastle>().enabled = false;
        GameObject.Find("Character").AddComponent<CharacterCtrlCube>().enabled = false;
        shopCtrl= GameObject.Find("ShopCtrl").AddComponent<ShopCtrl>();
        energyCtrl = GameObject.Find("EnergyCtrl").AddComponent<EnergyCtrl>();
        groundContent = GameObject.Find("Ground").transform;
        // Game is added here, so GetSingleton().game exists once Awake has run.
        game = gameObject.AddComponent<Game>();
    }
    // Use this for initialization
    void Start()
    {
        LoadTheme();
        //镜头位置重置
        cameraCtrl.InitAnim(FileData.GetSelectTheme());
        MusicController.GetSingleton().setBgMusic();
    }
    //开始游戏，selectmodel 加载选择的题目  selectTheme: 加载选择的背景、角色
    //已经加载的背景会删除，角色控制器控制形象;
    public void StartGame()
    {
        int currentTollIndex = 0;
        // Without a saved gameIndex, gate 0 is used.
        if (PlayerPrefs.HasKey("gameIndex"))
        {
            currentTollIndex = PlayerPrefs.GetInt("gameIndex");
        }
        int type = FileData.GetSelectTheme();
        TollGate tollgate = null;
        Castle castle = null;
        ManagerDebug.Log("GAMETYPE : "+type);
        // The theme doubles as gameType: theme 2 loads a toll gate, theme 0 a castle, and theme 1
        // passes neither, running the scripted cube mode.
        if (type == 2)
        {
            tollgate = ConfigData.tollGateModes[0].tollGates[currentTollIndex];
        }
        else if (type == 0)
        {
            castle = ConfigData.castleModes[0].castles[currentTollIndex];
        }
        ManagerDebug.Log("startGame");
        // modeType is always 0 here, so Game.UpdateScore records no gate progress for these
        // rounds.
        game.Init(type, 0, tollgate, castle, currentTollIndex);
        game.StartGame();
    }

    //每次进入主界面加载地图，根据背景图种类，选择角色
    public void LoadTheme()
    {
        //销毁场景

        if (groundContent.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during this
            // loop and each old child is removed.
            for (int i = 0; i < groundContent.childCount; i++)
            {
                Destroy(groundContent.GetChild(i).gameObject);
            }
        }

        int selectTheme = FileData.GetSelectTheme();
        //加载天空
        SkyCtrl.SetSkyType(selectTheme);
        //加载角色
        characterCtrl.LoadCharacter();
        //镜头位置重置
        GetSingleton().cameraCtrl.InitAnim(FileData.GetSelectTheme());
        // The ground prefab path ends in the theme number, so each theme needs a matching Ground
        // prefab.
        Object groundPrefab = Resources.Load("Prefab/Ground/Ground" + selectTheme);
        GameObject ground = Instantiate(groundPrefab) as GameObject;
        ground.transform.SetParent(groundContent);
        ground.transform.localScale = Vector3.one;
        ground.transform.localPosition = Vector3.zero;
        ground.transform.rotation = Quaternion.Euler(Vector3.zero);
        RenderSettings.fogColor = ConfigData.themes[selectTheme].fogColor;
        RenderSettings.fogDensity = ConfigData.themes[selectTheme].fogDensity;
        RenderSettings.ambientSkyColor = ConfigData.themes[selectTheme].skyColor;
        RenderSettings.ambientEquatorColor = ConfigData.themes[selectTheme].equatorColor;
        RenderSettings.ambientGroundColor = ConfigData.themes[selectTheme].groundColor;      //不加载此代码，会导致再次进入主界面黑色。
        //物体皮肤控制
        if (ConfigData.initShowWinAnim)
        {
            // A pending win animation plays once, and the flag is then cleared.
            GetSingleton().iCharacterCtrl.PlayWinAnim();
            ConfigData.initShowWinAnim = false;
        }
        UIManagerMain.GetSingleton().mainHall.UpdateMaxScore();

        groundPrefab = null;
        // Dropping the prefab reference first lets UnloadUnusedAssets release it.
        Resources.UnloadUnusedAssets();
    }

    private void Update()
    {
        // Editor-only shortcuts that fire SDK callbacks, spend one stamina or test the line
        // display.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GameObject.FindObjectOfType<SDKCallback>().SDKCallbackReward("22");
                FileData.SaveGameData();
            }
            if (Input.GetKeyDown(KeyCode.K))
            {
                GameManager.GetSingleton().energyCtrl.UseEnergy(1);
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                GameObject.FindObjectOfType<SDKCallback>().SDKCallbackRefreshEnergy();
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                GameManager.GetSingleton().lineCtrl.TestSetLine();
            }
            
        }

        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            //返回键按下
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape asks UIManagerMain to close the last popup and passes a callback that
                // shows a quit confirmation, which saves data before Application.Quit.
                UIManagerMain.GetSingleton().CloseLastOpenPopup(()=>
                {
                    PopupCommon.GetSingleton().ShowView(ConfigData.language.endGame, true, ()=> {
                        FileData.SaveGameData();
                        Application.Quit();
                    }, false, true, false);
                });
            }
        }
        
    }
    //退出游戏的时候，保存数据
    void OnApplicationQuit()
    {
        FileData.SaveGameData();
    }
    void OnApplicationPause(bool pause)
    {
        
                // Saves on pause, since a mobile app may be ended while paused without
                // OnApplicationQuit running.
                if (pause)
                    FileData.SaveGameData();
    }
}
