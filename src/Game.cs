/*
 * Holds one round's state and runs it. Init stores the level settings and resets the revive
 * counters. StartGame resets the score and starts one spawn coroutine chosen by gameType: 1 plays
 * scripted cube sequences, 2 spawns random cubes, and 0 builds castle floors. The cube loops wait
 * while cubeWait is set. OverGame sets it, clears isStartGame, saves a new high score and moves
 * the camera; RetryGame clears it to resume. OverGame also records hitTime, which the loop turns
 * into lessTime, an extra pause before the next cube.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

//游戏当前各类数据
public class Game : MonoBehaviour
{
    //对象
    public int gameType;        //游戏类型 0、城堡模式 1、无尽模式 2、吃豆模式
    public int modeType;        //模式类型 pirAdventrueMode、espressoMode
    public TollGate tollGate;   //自定义关卡
    public Castle castle;
    public int gameIndex;       //制定挑战的关卡

    //数据
    public bool isStartGame;    //游戏是否开始
    public int nowScore;        //当前的分数
    public int cubesCount;      //方块的总数量
    /// <summary>
    /// Counts floors created so far: 0 before the first batch, then 10, and 11 after any single
    /// later floor.
    /// </summary>
    int castleFloor;            //生成的楼层
    Coroutine gameCtrl;
    public bool cubeWait;       //等待创建方块
    float lessTime;             //需要额外等待的时间
    /// <summary>
    /// Holds the Time.time of the last OverGame, and is 0 once the spawn loop has consumed it.
    /// </summary>
    float hitTime;              //撞击的时间
    //SDK相关
    public int reviveIndex;         //当前处于第几次续命
    int ADS_MAX_REVIVE_TIME = 3;        //看广告免费续命的总次数
    /// <summary>
    /// Init resets this to ADS_MAX_REVIVE_TIME.
    /// </summary>
    public int adsReviveTime;  //看广告续命，目前剩余次数

    //初始化数据
    public void Init(int gameType, int modeType, TollGate tollGate, Castle castle, int gameIndex = 0)
    {
        // Ending a running round first stops its character, records its score and sets cubeWait
        // before the new settings replace it.
        if (isStartGame)
        {
            OverGame();
        }
        this.gameType = gameType;
        this.modeType = modeType;
        this.tollGate = tollGate;
        this.castle = castle;
        this.gameIndex = gameIndex;
        reviveIndex = 0;
        adsReviveTime = ADS_MAX_REVIVE_TIME;
        castleFloor = 0;
    }


    //开始游戏
    public void StartGame()
    {
        ManagerDebug.Log("gameType -------------------------------- : "+gameType);
        // Stopping the previous coroutine keeps a single spawn loop running.
        if (gameCtrl != null)
            StopCoroutine(gameCtrl);
        isStartGame = true;
        // A round ended by OverGame (Init does so for a running round) leaves cubeWait set.
        cubeWait = false;
        switch (gameType)
        {
            case 1:
                ManagerDebug.Log("模式1");
                nowScore = 0;
                cubesCount = 0;
                // Clearing hitTime stops a stamp from the last round adding a pause to the first
                // cubes.
                hitTime = 0;
                gameCtrl = StartCoroutine(NormalCtrl());
                break;
            case 2:     //此模式目前为横跳吃豆模式
                ManagerDebug.Log("模式2");
                nowScore = 0;
                cubesCount = 0;
                if (modeType == 0)      //摆脱BOSS、hitCrazy模式 需要显示关卡分数
                {
                    UIManagerMain.GetSingleton().mainHall.ShowScore();
                    UIManagerMain.GetSingleton().mainHall.UpdateScore(0);
                }
                gameCtrl = StartCoroutine(OtherCtrl());
                break;
            case 0:
                ManagerDebug.Log("模式0");
                nowScore = 0;
                UIManagerMain.GetSingleton().mainHall.UpdateScore(0);
                gameCtrl = StartCoroutine(castleCtrl());
                break;
       }
        //SDK回调
        SDK.OnPageStart(FileData.GetSelectTheme());
        SDK.OnCharacterUse(FileData.GetCharacterType());
    }
    //分数操作
    public int GetCubeCount()
    {
        return cubesCount;
    }
    public void AddScore(int score)
    {
        nowScore += score;
        // Every score change is also reported to tracking with the new total.
        TrackAction.TrackActionStage(nowScore);
    }
    public int GetScore()
    {
        return nowScore;
    }


    //还能否继续游戏
    public bool CanRevive()
    {
        return true;
    }
    public bool haveNotReviveByAds()
    {
        // True only while no ad revive has been used this round.
        return adsReviveTime == ADS_MAX_REVIVE_TIME;
    }
    public bool CanAdsRevive()
    {
        return adsReviveTime > 0;
    }
    public int RevivePrice()
    {
        // An index past the end reuses the last price: with three prices, reviveIndex 5 gets the
        // third.
        if (reviveIndex < ConfigData.language.revivePrice.Length)
            return ConfigData.language.revivePrice[reviveIndex];
        else
            return ConfigData.language.revivePrice[ConfigData.language.revivePrice.Length - 1];
    }
    //到这里为止 都是游戏过程中操作
    //--------------------------------------------------
    //对局结束操作
    public void OverGame()
    {
        // The screenshot is taken first, before the camera moves to the end view.
        UIManagerMain.GetSingleton().mainHall.screenShoot.Shoot();
        
        ManagerDebug.Log("over game !");
        // The spawn loop reads this stamp after its current wait: the seconds between now and the
        // end of that wait become lessTime, paused once cubeWait clears.
        hitTime = Time.time;
        // Set here so the spawn loops block in their WaitWhile until RetryGame or the next
        // StartGame clears it.
        cubeWait = true;
        // Clearing isStartGame also ends each moving cube's loop in CubeObj.MoveCube.
        isStartGame = false;
        GameManager.GetSingleton().iCharacterCtrl.EndJump();                     //角色停止跳跃
        GameManager.GetSingleton().lineCtrl.ShowEnd();                          //显示亏损值的显示
        //历史最高记录
        if (FileData.GetScore(FileData.GetSelectTheme()) < nowScore)      //刷新历史最高记录
        {
            // Only a score above the saved best for this theme is stored and sent to the ranking.
            FileData.SetScore(FileData.GetSelectTheme(), nowScore);
            //排行榜更新
            UIManagerMain.GetSingleton().mainHall.net.UpdateScore(nowScore,FileData.GetSelectTheme());
            //数脉更新
            TrackAction.TrackActionHighScore();
        }
        //排行榜更新
        TrackAction.TrackActionRankUpdate(nowScore);
        int theme = FileData.GetSelectTheme();
        if (theme == 0)
        {
            // Theme 0 frames the end by score, and other themes by cube count; either camera move
            // shows the share screen when it finishes.
            GameManager.GetSingleton().cameraCtrl.MoveToEndPosCastle(nowScore, () =>
            {
                UIManagerMain.GetSingleton().mainHall.screenShoot.ShowShare();                              //截图分享
            });
        }
        else
        {
			GameManager.GetSingleton().cameraCtrl.MoveToEndPos(cubesCount,()=>{
                UIManagerMain.GetSingleton().mainHall.screenShoot.ShowShare();                              //截图分享
            });	
		}
    }

    //重新开始
    public void RetryGame()
    {
        // Reviving counts as clearing one more cube: score 12 becomes 13, and cubesCount rises by
        // one before play resumes.
        AddScore(1);

        //游戏主逻辑参数
        cubesCount++;
        // Clearing cubeWait releases the spawn loop, which then waits out any lessTime before
        // spawning.
        cubeWait = false;
        isStartGame = true;
        GameManager.GetSingleton().iCharacterCtrl.ReStartJump();                 //继续开始主角跳跃
        GameManager.GetSingleton().cubeCtrl.RestartAllCube();                   //立柱、角色动画
        //更新分数
        UIManagerMain.GetSingleton().mainHall.UpdateScore(nowScore);
    }
    //过关操作
    public void OverGameWin()
    {
        // The spawn coroutine is stopped outright; once the camera reaches the win position, the
        // gate is marked finished and the main scene reloads.
        StopCoroutine(gameCtrl);
        isStartGame = false;
        GameManager.GetSingleton().iCharacterCtrl.EndJump();                     //角色停止跳跃
        GameManager.GetSingleton().cameraCtrl.MoveToWinPos(cubesCount, () =>
        {
            UpdateScore(true);
            SceneManager.LoadScene("main");
        });
        SkyCtrl.Over();
    }
    //加载普通无尽模式
    IEnumerator NormalCtrl()
    {
        //游戏影响控制
        DiamondCtrl.InitDiamond();                                              //初始化钻石的位置
        GameManager.GetSingleton().cameraCtrl.StartGameAnim();                  //开始游戏镜头动画
        yield return new WaitForSeconds(0.8f);                                  //屏幕显示绘制出来后开始
        GameManager.GetSingleton().iCharacterCtrl.StartJump(1, ConfigData.normalMode.jumpHigh, ConfigData.normalMode.jumpUpTime, ConfigData.normalMode.jumpStayTime, ConfigData.normalMode.jumpDownTime);   //角色开始跳跃
        GameManager.GetSingleton().cubeCtrl.LoadTheme(1);                       //按照场景显示方块样式
        int modelCount = 0;
        int cubeCount = 0;
        while (true)
        {
            // When more than five models exist, the first five passes walk models 0–4 in order;
            // otherwise they reuse the last model. Later passes pick a model at random.
            if (modelCount < 5)
            {
                int selectModel;
                if (ConfigData.normalMode.models.Length > 5)
                {
                    selectModel = modelCount;
                }
                else
                {
                    selectModel= ConfigData.normalMode.models.Length-1;
                }
                    ManagerDebug.Log("cubes .length  :  "+ ConfigData.normalMode.models[selectModel].cubes.Length+"    "+ selectModel);
                for (int i = 0; i < ConfigData.normalMode.models[selectModel].cubes.Length; i++)
                {
                    yield return new WaitWhile(() => cubeWait);
                    // lessTime, set after the previous cube's wait, delays this cube once and is
                    // then cleared.
                    if (lessTime != 0)
                    {
                        ManagerDebug.Log("lessTime : " + lessTime);
                        yield return new WaitForSeconds(lessTime);
                        lessTime = 0;
                    }
                    int direction;
                    // Direction alternates with cubeCount, and firstDirection chooses which side
                    // starts: with 0, cubes 0, 2 and 4 get direction 0 and cubes 1 and 3 get 1.
                    if (ConfigData.normalMode.firstDirection == 0)
                    {
                        if (cubeCount % 2 == 0)
                        {
                            direction = 0;
                        }
                        else
                        {
                            direction = 1;
                        }
                    }
                    else
                    {
                        if (cubeCount % 2 == 0)
                        {
                            direction = 1;
                        }
                        else
                        {
                            direction = 0;
                        }
                    }
                    // cubeCount keeps running across models, so the alternation and cube indices
                    // continue from one sequence to the next.
                    GameManager.GetSingleton().cubeCtrl.CreateCube(1, ConfigData.normalMode.models[selectModel].cubes[i].moveTime, direction, cubeCount, ConfigData.normalMode.models[selectModel].cubes[i].cubeType);
                    cubeCount++;
                    // initTime is the gap before the next cube of the sequence is created.
                    yield return new WaitForSeconds(ConfigData.normalMode.models[selectModel].cubes[i].initTime);
                    //实时检测是否需要额外补充时间
                    if (hitTime != 0)
                    {
                        // Converts the hit stamp into an extra pause: a hit at 10.0 and this wait
                        // ending at 10.6 give lessTime 0.6.
                        lessTime = Time.time - hitTime;
                        hitTime = 0;
                    }
                }
                modelCount++;
                yield return null;
            }
            else
            {
                // The integer Random.Range excludes its max, so this draws from 0 to Length − 2;
                // with one model it returns 0.
                int selectModel = UnityEngine.Random.Range(0, ConfigData.normalMode.models.Length-1);    
                for (int i = 0; i < ConfigData.normalMode.models[selectModel].cubes.Length; i++)
                {
                    yield return new WaitWhile(() => cubeWait);
                    if (lessTime != 0)
                    {
                        ManagerDebug.Log("lessTime : " + lessTime);
                        yield return new WaitForSeconds(lessTime);
                        lessTime = 0;
                    }
                    
                    int direction;
                    if (ConfigData.normalMode.firstDirection == 0)
                    {
                        if (cubeCount % 2 == 0)
                        {
                            direction = 0;
                        }
                        else
                        {
                            direction = 1;
                        }
                    }
                    else
                    {
                        if (cubeCount % 2 == 0)
                        {
                            direction = 1;
                        }
                        else
                        {
                            direction = 0;
                        }
                    }
                    GameManager.GetSingleton().cubeCtrl.CreateCube(1, ConfigData.normalMode.models[selectModel].cubes[i].moveTime, direction, cubeCount, ConfigData.normalMode.models[selectModel].cubes[i].cubeType);
                    cubeCount++;
                    yield return new WaitForSeconds(ConfigData.normalMode.models[selectModel].cubes[i].initTime);
                    //实时检测是否需要额外补充时间
                    if (hitTime != 0)
                    {
                        lessTime = Time.time - hitTime;
                        hitTime = 0;
                    }
                }
            }
        }
    }


    //加载其他不规则地图
    IEnumerator OtherCtrl()
    {
        //游戏影响控制
        DiamondCtrl.InitDiamond();                          //初始化钻石的位置
        GameManager.GetSingleton().cameraCtrl.StartGameAnim();              //开始游戏镜头动画
        yield return new WaitForSeconds(0.8f);                              //屏幕显示绘制出来后开始
        // Timing and random ranges come from the first toll gate of the first mode.
        TollGate config = ConfigData.tollGateModes[0].tollGates[0];
        GameManager.GetSingleton().iCharacterCtrl.StartJump(2, config.jumpHigh, config.jumpUpTime, config.jumpStayTime, config.jumpDownTime);                 //角色开始跳跃
        GameManager.GetSingleton().cubeCtrl.LoadTheme(2);                   //按照场景显示方块样式
        int cubeCount = 0;
        float lastMoveTime = 0;
        while (true)
        {
            float initTime = UnityEngine.Random.Range(config.initRandomMin, config.initRandomMax);

            // Rounds down to a multiple of initRandomUnit: 1.37 with unit 0.25 becomes 1.25.
            initTime -= initTime % config.initRandomUnit;
            yield return new WaitForSeconds(initTime);


            //实时检测是否需要额外补充时间
            if (hitTime != 0)
            {
                lessTime = Time.time - hitTime;
                hitTime = 0;
            }

            yield return new WaitWhile(() => cubeWait);
            if (lessTime != 0)
            {
                ManagerDebug.Log("lessTime : " + lessTime);
                yield return new WaitForSeconds(lessTime);
                lessTime = 0;
            }
            float moveTime = UnityEngine.Random.Range(config.moveRandomMin, config.moveRandomMax);
            moveTime -= moveTime % config.moveRandomUnit;
            // From the second cube on, moveTime stays within moveMaxRandomRange of the last one:
            // last 2.0, range 0.5 and a draw of 3.0 give 2.5.
            if (lastMoveTime != 0)
            {
                if (moveTime < (lastMoveTime - config.moveMaxRandomRange))
                {
                    moveTime = lastMoveTime - config.moveMaxRandomRange;
                }
                else if (moveTime > (lastMoveTime + config.moveMaxRandomRange))
                {
                    moveTime = lastMoveTime + config.moveMaxRandomRange;
                }
            }


            int direction;
            // Draws integers -10..9: ten of the twenty are negative, so each direction has even
            // odds.
            if (UnityEngine.Random.Range(-10, 10) < 0)
            {
                direction = 0;
            }
            else
            {
                direction = 1;
            }
            // Random-mode cubes always use cube type 0.
            GameManager.GetSingleton().cubeCtrl.CreateCube(2, moveTime, direction, cubeCount, 0);
            cubeCount++;
            lastMoveTime = moveTime;
        }
    }

    public IEnumerator castleCtrl()
    {
        //游戏影响控制

        DiamondCtrl.InitDiamond();                          //初始化钻石的位置
        ManagerDebug.Log("castleCtrl begin !");
        GameManager.GetSingleton().cameraCtrl.StartGameAnimCastle();              //开始游戏镜头动画
        yield return new WaitForSeconds(0.8f);                              //屏幕显示绘制出来后开始
        Castle conf = ConfigData.castleModes[0].castles[0];                                       //调用0号castle
        GameManager.GetSingleton().iCharacterCtrl.StartJump(0, conf.jumpHeight, conf.jumpUpTime, conf.jumpStayTime, conf.jumpDownTime);                 //角色开始跳跃
        // Castle mode builds its floors once here and then the coroutine ends; later floors come
        // from further CreateCastleFloor calls.
        CreateCastleFloor();
        yield return null;
    }
    //  Castle地板创建
    public void CreateCastleFloor()
    {
        int MaxFloor = 10;
        // The first call builds floors from listSceneEnemy entries 0–9 in order, so the list needs
        // at least ten. Later calls add one random entry.
        if (castleFloor == 0)
        {
            for (int i = 0; i < MaxFloor; i++)
            {
                GameManager.GetSingleton().castleFloorCtrl.CreateFloor(ConfigData.castleModes[0].castles[0].listSceneEnemy[i].floorStyle, ConfigData.castleModes[0].castles[0].listSceneEnemy[i].sceneType, ConfigData.castleModes[0].castles[0].listSceneEnemy[i].moveSpeed, ConfigData.castleModes[0].castles[0].listSceneEnemy[i].waitCd);
            }
            castleFloor = MaxFloor;
        }
        else
        {
            castleFloor = MaxFloor + 1;
            int sceneIndex = UnityEngine.Random.Range(0, ConfigData.castleModes[0].castles[0].listSceneEnemy.Count);
            GameManager.GetSingleton().castleFloorCtrl.CreateFloor(ConfigData.castleModes[0].castles[0].listSceneEnemy[sceneIndex].floorStyle, ConfigData.castleModes[0].castles[0].listSceneEnemy[sceneIndex].sceneType, ConfigData.castleModes[0].castles[0].listSceneEnemy[sceneIndex].moveSpeed, ConfigData.castleModes[0].castles[0].listSceneEnemy[sceneIndex].waitCd);
        }
    }

    //当前关卡的成绩通过本地文件存储 对|进行字符串拆分
    public void UpdateScore(bool isFinish)
    {
        // Mode 0, the only one GameManager.StartGame passes, keeps no gate progress.
        if (modeType == 0)
            return;
        string modeName = string.Empty;
        string modeGateProgress = string.Empty;
        for (int i = 0; i < ConfigData.tollGateModes.Length; i++)
        {
            if (ConfigData.tollGateModes[i].modeType == modeType)
            {
                modeName = ConfigData.tollGateModes[i].name+ "Score";
                // A missing key yields an empty string, which Split turns into one empty entry.
                modeGateProgress = PlayerPrefs.GetString(modeName);
                break;
            }
        }
        // Progress is a '|'-separated list of flags, one per gate, stored under the mode's name
        // plus Score: finishing gate 1 turns 1|0|0 into 1|1|0.
        string[] gateStr = modeGateProgress.Split('|');
        // A gameIndex beyond the stored list leaves the list unchanged.
        if (gameIndex < gateStr.Length)
        {
            if (isFinish)
                gateStr[gameIndex] = "1";
            else
                gateStr[gameIndex] = "0";
        }
        StringBuilder res = new StringBuilder();
        for (int i = 0; i < gateStr.Length; i++)
        {
            res.Append(gateStr[i] + "|");
        }
        // Drops the trailing separator added after the last flag.
        res.Remove(res.Length - 1, 1);
        // No matching modeType leaves modeName empty, and then nothing is saved.
        if (modeName!=string.Empty)
            PlayerPrefs.SetString(modeName, res.ToString());
    }
}
