/*
 * Tests for behaviour after sign-in: the daily good-news popup, server-set shop discounts per
 * platform, per-account saved data kept in sync with the server, and the back key. Each test boots
 * the game through the shared GameTest helpers, changes input, PlayerPrefs or the fake Server and
 * Engine, then checks which UI paths are shown and what FileData holds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SessionTests : GameTest
{
    [Fact]
    public void GoodNewsShowsOnceADayAndAgainFromTheNoticeButton()
    {
        Start();
        GuestSignIn();
        Assert.True(Shown("Canvas/PopupGoodNews"));
        // Showing the popup stores today's time string, so the next Start on the same day skips it
        // and only BtnNotice brings it back.
        Assert.Equal(Global.GetTimeString(), PlayerPrefs.GetString("GOOD_NEWS"));
        Click("Canvas/PopupGoodNews/btnClose");
        Start();
        Wait(1);
        Assert.False(Shown("Canvas/PopupGoodNews"));
        Click("Canvas/BtnNotice");
        Wait(0.5f);
        Assert.True(Shown("Canvas/PopupGoodNews"));

        // An old stored date no longer matches today, so the next Start shows the popup again.
        PlayerPrefs.SetString("GOOD_NEWS", "2000-01-01");
        Start();
        Wait(1);
        Assert.True(Shown("Canvas/PopupGoodNews"));
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, true)]
    [InlineData(RuntimePlatform.WindowsEditor, true)]
    [InlineData(RuntimePlatform.Android, false)]
    public void TheServersDiscountsMarkTheShopAndOpenTheSaleNoticeOnIPhoneAndTheEditor(RuntimePlatform platform, bool sale)
    {
        ServerUp();
        // Only the second entry differs from 100; the test expects that to mark pack 1002 with a
        // "-80%" label while 1001 stays unmarked.
        Server.Discounts = new[] { 100, 80, 100, 100, 100, 100 };
        Application.platform = platform;
        Start();
        GuestSignIn();
        Assert.Equal(sale, Shown("Canvas/PopupOnSale"));
        Assert.Equal(sale, Shown("Canvas/BottomMenu/BtnShop/Point"));
        // The shop is opened through the UI manager singleton rather than by a click.
        UIManagerMain.GetSingleton().popupShop.ShowShop();
        Wait(0.5f);
        const string packs = "Canvas/PopupShop/scrollView/Viewport/Content/";
        Assert.Equal(sale, Shown(packs + "1002/OnSale"));
        Assert.False(Shown(packs + "1001/OnSale"));
        // The label text is checked only when a sale is expected, because on Android the badge is
        // hidden.
        if (sale) Assert.Equal("-80%", TextOf(packs + "1002/OnSale/GameObject"));
    }

    [Fact]
    public void DataIsKeptPerAccountAcrossRunsUploadedOnSaveAndTheNewerServerCopyWinsOnSignIn()
    {
        ServerUp();
        Application.platform = RuntimePlatform.WindowsEditor;
        Start();
        GuestSignIn();
        Engine.Key(KeyCode.Space);
        Assert.Equal(22, FileData.GetDiamond());
        // Replacing each quote with a backslash-quote lets the escaped needle match plain JSON
        // such as "diamond":22 in the uploaded data.
        Assert.Contains("\\\"diamond\\\":22", Server.Players[Global.account].Data.Replace("\"", "\\\""));

        // A restart without signing in reloads the saved account and its 22 diamonds.
        Start();
        Wait(1);
        Assert.Equal("22", TextOf("Canvas/ImageDiamond/TextDiamond"));

        // Another account reads its own data, which holds 0 diamonds, so data is kept per account.
        FileData.WriteLoginAccount("someone-else", "", "", "0");
        FileData.GetPlayerInfoByAccount("someone-else");
        Assert.Equal(0, FileData.GetDiamond());

        // With the local data gone, signing in again has to restore the 22 diamonds from the
        // server copy.
        Directory.Delete(DataPath, true);
        Start();
        GuestSignIn();
        Wait(0.5f);
        Assert.Equal(22, FileData.GetDiamond());
        Assert.Equal("22", TextOf("Canvas/ImageDiamond/TextDiamond"));
    }

    [Fact]
    public void TheBackKeyClosesTheLatestPopupThenAsksToQuitAndSavesBeforeQuitting()
    {
        Start();
        GuestSignIn();
        Click("Canvas/BottomMenu/BtnMail");
        Wait(0.5f);
        // The popup opened last closes first, which leaves the good-news popup from sign-in still
        // open underneath.
        Engine.Key(KeyCode.Escape);
        Wait(0.5f);
        Assert.False(Shown("Canvas/PopupMail"));
        Assert.True(Shown("Canvas/PopupGoodNews"));
        Engine.Key(KeyCode.Escape);
        Wait(0.5f);
        Assert.False(Shown("Canvas/PopupGoodNews"));

        // With no popups left, Escape only asks to quit; the quit request is not sent until
        // BtnSure is pressed.
        Engine.Key(KeyCode.Escape);
        Wait(0.5f);
        Assert.Equal(ConfigData.language.endGame, TextOf("GameObject/PopupCommon/Content"));
        Assert.False(Engine.QuitRequested);
        Click("GameObject/PopupCommon/BtnSure");
        Assert.True(Engine.QuitRequested);
        // The saved timestamp must fall within the last 5 seconds, which shows the data was saved
        // on quit.
        Assert.InRange(long.Parse(FileData.dicGame[FileData.time].ToString()), Global.GetStampNow() - 5, Global.GetStampNow());
    }
}
