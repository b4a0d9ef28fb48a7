/*
 * Checks single game rules. These are the revive price list, the perfect-landing bonus, the best
 * and current scores, the daily ad-revive count, and the JSON reader and writer. Also covered are
 * the once-a-day sale notice, server data older than the local data, and a bind aimed at an
 * existing account. Most tests set state directly through Game and FileData and read the result
 * back.
 */
using System.Collections.Generic;
using MiniJSONSelf;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void RevivePricesFollowTheListThenRepeatTheLast()
    {
        Start();
        GuestSignIn();
        int[] prices = ConfigData.language.revivePrice;
        int[] seen = new int[prices.Length + 2];
        for (int i = 0; i < seen.Length; i++)
        {
            Game.reviveIndex = i;
            seen[i] = Game.RevivePrice();
        }
        // Indices past the end of the list reuse its last price. Here the list is 10, 20, 40, so
        // indices 3 and 4 also give 40.
        Assert.Equal(new[] { 10, 20, 40, 40, 40 }, seen);
    }

    [Fact]
    public void PerfectBonusGrowsWithTheStreakAndKeepsTheTablesLastEntryPastItsEnd()
    {
        Start();
        GuestSignIn();
        Game.Init(2, 0, ConfigData.tollGateModes[0].tollGates[0], null);
        Game.StartGame();
        Wait(1);
        CubeCtrl cubes = GameManager.GetSingleton().cubeCtrl;
        var scores = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            var cube = new GameObject("Cube" + i);
            cubes.SetPerfectCube(cube);
            int before = Game.nowScore;
            // Each perfect landing in a row adds one point more than the last, starting from 0,
            // until the table's last value, 3, repeats.
            cubes.ShowPerfectColor();
            scores.Add(Game.nowScore - before);
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 3 }, scores);
        cubes.ClearPerfectCube();
        Assert.Equal(4, PlayerPrefs.GetInt("perfectCount"));
    }

    [Fact]
    public void ScoresKeepTheBestEverWhenTheServerResetsTheCurrentOne()
    {
        Start();
        GuestSignIn();
        FileData.SetScore(1, 7);
        // Setting 0 after 7 replaces the current score, while the history keeps 7.
        FileData.SetScore(1, 0);
        Assert.Equal(0, FileData.GetScore(1));
        Assert.Equal(7, FileData.GetHistoryScore(1));
    }

    [Fact]
    public void AdRevivesCountOnlyToday()
    {
        Start();
        GuestSignIn();
        // The stored value is a day and a count joined by an underscore. Any day other than today
        // reads as 0.
        FileData.SetAdsRevive("2000-01-01_3");
        Assert.Equal(0, FileData.GetAdsRevive());
        FileData.SetAdsRevive(Global.GetTimeString() + "_2");
        Assert.Equal(2, FileData.GetAdsRevive());
    }

    [Fact]
    public void JsonGivesTheGamesTypesAndNullForTextThatIsNotJson()
    {
        var dic = Json.Deserialize("{\"a\":[1,2.5,\"x\\\"y\",true,null],\"b\":{}}") as Dictionary<string, object>;
        // Integers come back as long and other numbers as double.
        Assert.Equal(new object[] { 1L, 2.5, "x\"y", true, null }, (List<object>)dic["a"]);
        Assert.Empty((Dictionary<string, object>)dic["b"]);
        Assert.Equal("{\"a\":[1,2.5,\"x\\\"y\",true,null],\"b\":{}}", Json.Serialize(dic));
        // Text that is not JSON, or is cut short, gives null rather than throwing.
        Assert.Null(Json.Deserialize("Bind Error"));
        Assert.Null(Json.Deserialize("{\"a\":1"));
    }

    [Fact]
    public void TheSaleNoticeShowsOnceADay()
    {
        ServerUp();
        // This discount list makes the server report a sale, so the notice opens after sign-in.
        Server.Discounts = new[] { 50, 100, 100, 100, 100, 100 };
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        GuestSignIn();
        Click("Canvas/PopupOnSale/btnClose");
        Wait(0.5f);
        // A second plain ShowView on the same day shows nothing; passing true forces the notice to
        // show.
        UIManagerMain.GetSingleton().popupOnSale.ShowView();
        Assert.False(Shown("Canvas/PopupOnSale"));
        UIManagerMain.GetSingleton().popupOnSale.ShowView(true);
        Wait(0.5f);
        Assert.True(Shown("Canvas/PopupOnSale"));
    }

    [Fact]
    public void AnOlderServerCopyLeavesTheLocalDataAndABindToAnExistingAccountIsRefused()
    {
        ServerUp();
        Start();
        Click("Canvas/PopupLogin/View/BtnFaceBook");
        Wait(1);
        Click("Canvas/PopupGoodNews/btnClose");
        Click("Canvas/BottomMenu/BtnMenu");
        Wait(0.5f);
        Click("Canvas/PopupMenu/ScrollView/Viewport/Content/btnLogout");
        Wait(0.5f);
        GuestSignIn();
        FileData.SaveGameData();
        FileData.AddDiamond(5);
        // The server copy is made 10 older than the local save time, so LoadData keeps the local 5
        // diamonds.
        Server.Players[Global.account].DataTime -= 10;
        FileData.dicGame[FileData.time] = Global.GetStampNow();
        UIManagerMain.GetSingleton().mainHall.net.LoadData();
        Frame();
        Assert.Equal(5, FileData.GetDiamond());

        // The guest now tries to bind to the account signed in earlier through Facebook. The
        // refusal message shows, and the account stays the device id.
        SDK.CallBind();
        Wait(0.5f);
        Assert.Equal(ConfigData.language.wordAccountHasAlreadyExisted, TextOf("GameObject/PopupCommon/Content"));
        Assert.Equal(Sdk.DeviceId, Global.account);
    }
}
