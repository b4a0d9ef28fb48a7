/*
 * Drives the end of an online island round through the game-over share panel. The round helper
 * scores one point with a landing, then ends the round with a side hit. The tests check three
 * paths from there. The first saves and uploads the best score, shares a screenshot and goes home.
 * The second revives with diamonds, opening the shop when they are too few and otherwise counting
 * down and playing on. The third revives by an ad.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    [Fact]
    public void GameOverSavesAndSendsTheBestScoreShowsTheSharePanelSharesTheShotAndGoesHome()
    {
        OnlineRoundOverAfterOnePoint(0);
        Assert.Equal(1, FileData.GetScore(1));
        Assert.Equal(1, Server.Players[Global.account].Scores[1]);
        Assert.True(Shown("Canvas/PopupShare"));
        Assert.Equal("1", TextOf("Canvas/PopupShare/Root/Score/Text"));
        // The first revive costs 10 diamonds, and the panel shows the price as a negative number.
        Assert.Equal("-10", TextOf("Canvas/PopupShare/Root/Content/btnRevive/price"));
        Assert.True(Shown("Canvas/PopupShare/Root/Content/btnReviveAds"));

        Click("Canvas/PopupShare/Root/Content/share/btnShare");
        Assert.Contains("SDKShare(" + Global.sharePath + ")", Sdk.Calls);
        Assert.True(File.Exists(Global.sharePath));

        Click("Canvas/PopupShare/Root/Content/share/btnHome");
        Wait(0.5f);
        Assert.False(Game.isStartGame);
        Assert.True(Shown("Canvas/BtnStart"));
        Assert.Equal("1", TextOf("Canvas/TextMax"));
    }

    [Fact]
    public void ReviveWithDiamondsOpensTheShopWhenTooFewElseCountsDownAndGoesOn()
    {
        OnlineRoundOverAfterOnePoint(0);
        Click("Canvas/PopupShare/Root/Content/btnRevive");
        Wait(0.5f);
        Assert.True(Shown("Canvas/PopupShop"));
        Assert.False(Game.isStartGame);

        Find("Canvas/PopupShop").SetActive(false);
        FileData.AddDiamond(15);
        Click("Canvas/PopupShare/Root/Content/btnRevive");
        // The 15 diamonds added, less the first revive price of 10, leave 5.
        Assert.Equal(5, FileData.GetDiamond());
        Assert.Equal("3", TextOf("Canvas/PopupCount/textCount"));
        Wait(3);
        Assert.Equal("0", TextOf("Canvas/PopupCount/textCount"));
        Assert.False(Game.isStartGame);
        // The countdown text reaches 0 while the round is still stopped, and play resumes within
        // about one more second.
        Assert.True(WaitUntil(() => Game.isStartGame, 1.1f));
        Assert.Equal(2, Game.nowScore);
        // After one revive the price moves on to the next entry of the list, 20.
        Assert.Equal(20, Game.RevivePrice());
    }

    [Fact]
    public void ReviveByAnAdCountsTheAdOfTheDayAndGoesOn()
    {
        OnlineRoundOverAfterOnePoint(0);
        Click("Canvas/PopupShare/Root/Content/btnReviveAds");
        // The round stays stopped for 3.9 seconds after the ad, then restarts within 0.3 more.
        Wait(3.9f);
        Assert.False(Game.isStartGame);
        Assert.True(WaitUntil(() => Game.isStartGame, 0.3f));
        // The ad revive is counted for today, so haveNotReviveByAds then reports false.
        Assert.Equal(1, FileData.GetAdsRevive());
        Assert.False(Game.haveNotReviveByAds());
    }
}
