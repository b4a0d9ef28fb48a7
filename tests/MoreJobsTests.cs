/*
 * Covers jobs spread across the game: the server's ad setting at game over, analytics calls to the
 * SDK, Arabic texts, editor-only keys, the rebirth and reduce-quality pop-ups, and the mode cards.
 * Most tests start the game and sign in as a guest, then call components directly rather than only
 * clicking, so that each feature is checked on its own. SDK calls are checked as the recorded call
 * strings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MoreJobsTests : GameTest
{
    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void TheServersAdSettingDecidesWhetherTheAdReviveStartsByItself(int adType, bool starts)
    {
        // Server.Ads[0] is the ad type. A value of 1 makes the ad revive start as soon as the
        // panel opens, while 0 leaves it to the button.
        OnlineRoundOverAfterOnePoint(adType);
        Assert.Equal(starts, Sdk.Calls.Contains("SDKAdsRevive()"));
    }

    [Fact]
    public void AnalyticsReachTheSdk()
    {
        OnlineRoundOverAfterOnePoint(0);
        Assert.Contains("SDKOnPageStart(1)", Sdk.Calls);
        Assert.Contains("SDKOnCharacterUse(0)", Sdk.Calls);
        // Reaching score 1 on the island sends both a stage event and a high-score event.
        Assert.Contains("onTrackAction(ISLAND_STAGE_1)", Sdk.Calls);
        Assert.Contains("onTrackAction(ISLAND_HIGHSCORE)", Sdk.Calls);
        Click("Canvas/PopupShare/Root/Content/share/btnHome");
        Assert.Contains("SDKOnPageEnd(1)", Sdk.Calls);

        // Setting the score straight to 200 and ending the round yields the rank event for 200.
        Game.nowScore = 200;
        Game.OverGame();
        Assert.Contains("onTrackAction(ISLAND_RANK_200)", Sdk.Calls);
        // A diamond change in the hall is passed on as a purchase report carrying the same two
        // numbers.
        UIManagerMain.GetSingleton().mainHall.OnDiamondChangeEvent(50, 0);
        Assert.Contains("SDKOnPurchase(50, 0)", Sdk.Calls);
    }

    [Fact]
    public void ArabicDeviceLanguageShowsTheArabicTextsShaped()
    {
        Application.systemLanguage = SystemLanguage.Arabic;
        ServerUp();
        Start();
        GuestSignIn();
        string start = TextOf("Canvas/BtnStart/LabelStart");
        Assert.Equal(ArabicFixerTool.FixLine("ابدأ"), start);
        // Every character of the label falls in the Arabic presentation-forms range, which shows
        // the text was shaped into its contextual forms.
        Assert.All(start, c => Assert.InRange(c, '\uFE70', '\uFEFF'));
        Assert.Equal(ArabicFixerTool.FixLine("أخبار سارة: شخصيات جديدة"), TextOf("Canvas/PopupGoodNews/TextDesc"));
        Assert.Equal(ArabicFixerTool.FixLine("تضيع بيانات الزائر مع التطبيق. سجل الدخول لتحفظها"), TextOf("Canvas/PopupLoginNotice/NoticeBG/Text"));
        Assert.Equal(ArabicFixerTool.FixLine("لم تربط حسابا"), TextOf("Canvas/PopupRank/ScrollView/Notice/textHaveNotBind"));
    }

    [Fact]
    public void EditorKeysGiveDiamondsSpendEnergyAndShowTheLine()
    {
        Application.platform = RuntimePlatform.WindowsEditor;
        Start();
        GuestSignIn();
        Engine.Key(KeyCode.Space);
        Assert.Equal(22, FileData.GetDiamond());
        Engine.Key(KeyCode.K);
        Assert.Equal(9, FileData.GetEnergy());
        Engine.Key(KeyCode.I);
        Assert.True(Shown("LineCanvas/MileLine/LineAnim"));
        Engine.Key(KeyCode.J);

        Application.platform = RuntimePlatform.Android;
        Engine.Key(KeyCode.Space);
        Assert.Equal(22, FileData.GetDiamond());
    }

    [Fact]
    public void RebirthCountsDownToGameOverOrSpendsDiamondsToGoOn()
    {
        Start();
        GuestSignIn();
        FileData.AddDiamond(15);
        PopupRebirth rebirth = UIManagerMain.GetSingleton().popupRebirth;
        // The round is started directly through Init and StartGame, without going through the
        // hall.
        Game.Init(1, 0, null, null);
        Game.StartGame();
        Wait(1);
        rebirth.ShowView();
        Wait(3);
        // Three seconds into the rebirth countdown it shows 7. Left alone for 10 seconds, it ends
        // the round and closes itself.
        Assert.Equal("7", TextOf("Canvas/PopupRebirth/Image/heart/time"));
        Click("Canvas/PopupRebirth/ButtonOk");
        // Accepting costs 10 of the 15 diamonds and keeps the round going, with the score at 1.
        Assert.Equal(5, FileData.GetDiamond());
        Assert.Equal(1, Game.nowScore);
        Assert.False(Shown("Canvas/PopupRebirth"));

        rebirth.ShowView();
        Wait(10);
        Assert.False(Game.isStartGame);
        Assert.False(Shown("Canvas/PopupRebirth"));
    }

    [Fact]
    public void ReduceQualityOkSavesLowQualityAndCancelForgetsTheFpsCheck()
    {
        Start();
        GuestSignIn();
        PopupReduceQuality reduce = UIManagerMain.GetSingleton().popupReduceQuality;
        reduce.ShowView();
        Wait(0.5f);
        Click("Canvas/PopupReduceQuality/Box/ButtonSure");
        Assert.Equal(2, PlayerPrefs.GetInt("QUALITY"));
        Assert.Equal(AnisotropicFiltering.Disable, QualitySettings.anisotropicFiltering);
        // An FPS value is stored here, and cancelling the second showing deletes it.
        PlayerPrefs.SetInt("FPS", 20);
        Wait(0.5f);
        reduce.ShowView();
        Wait(0.5f);
        Click("Canvas/PopupReduceQuality/Box/ButtonCancel");
        Assert.False(PlayerPrefs.HasKey("FPS"));
    }

    [Fact]
    public void ModeCardsListTheirStagesCountTheClearedOnesAndSaveTheStates()
    {
        Start();
        GuestSignIn();
        var tollGates = new GameObject("TollGateMode").AddComponent<ItemTollGateMode>();
        // The second argument is the saved stage-state string. With "1", one of one stage counts
        // as cleared, and the string is kept under MountainScore.
        tollGates.SetShow(ConfigData.tollGateModes[0], "1");
        Assert.Equal("1/1", tollGates.transform.Find("LabelUnlockCount").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("1", PlayerPrefs.GetString("MountainScore"));
        Assert.Equal("Mountain 1", tollGates.transform.Find("ScrollView/Content/Mountain 1/TextName").GetComponent<UnityEngine.UI.Text>().text);

        var castles = new GameObject("CastleMode").AddComponent<ItemCastleMode>();
        castles.SetShow(ConfigData.castleModes[0], "0");
        Assert.Equal("0/1", castles.transform.Find("LabelUnlockCount").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("0", PlayerPrefs.GetString("CastleScore"));
        Transform card = castles.transform.Find("ScrollView/Content/Castle 1");
        // An uncleared castle card shows the level_no sprite. SetShow with 1 as its second
        // argument switches it to level_yes.
        Assert.Equal("level_no", card.GetComponent<UnityEngine.UI.Image>().sprite.name);
        card.GetComponent<ItemCastle>().SetShow(ConfigData.castleModes[0].castles[0], 1, 0, 0);
        Assert.Equal("level_yes", card.GetComponent<UnityEngine.UI.Image>().sprite.name);
        // Clicking the castle card selects theme 0 and game type 0.
        Click("CastleMode/ScrollView/Content/Castle 1");
        Assert.Equal(0, FileData.GetSelectTheme());
        Assert.Equal(0, Game.gameType);
    }
}
