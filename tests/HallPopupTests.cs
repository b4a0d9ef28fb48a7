/*
 * Exercises the hall's pop-ups: buying and refilling energy, the unlimited-energy period, the
 * store, the character list and picking a mode. Each test goes through ToHall first, then clicks
 * UI paths. It reads the saved values back from FileData, so the checks cover both what the screen
 * shows and what is stored. A new guest starts with 0 diamonds and 10 energy, and the expected
 * numbers build on that.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HallPopupTests : GameTest
{
    /// <summary>
    /// Signs in as a guest, closes the good-news panel and gives the hall half a second to settle.
    /// </summary>
    void ToHall()
    {
        Start();
        GuestSignIn();
        Click("Canvas/PopupGoodNews/btnClose");
        Wait(0.5f);
    }

    static EnergyCtrl Energy { get { return GameManager.GetSingleton().energyCtrl; } }

    [Fact]
    public void EnergyBuysFiveOrTwoUnlimitedHoursWithDiamondsAndTooFewAsksThenOpensTheShop()
    {
        ToHall();
        Click("Canvas/ImageEnergy/Add");
        // With 0 diamonds the first pack raises a not-enough-diamonds prompt. Confirming it opens
        // the shop, and energy stays at 10.
        Click("Canvas/PopupBuyEnergy/Box/Image1/Button");
        Assert.Equal("\n" + ConfigData.language.buyNoEnoughText, TextOf("GameObject/PopupCommon/Content"));
        Click("GameObject/PopupCommon/BtnSure");
        Wait(0.5f);
        Assert.True(Shown("Canvas/PopupShop"));
        Assert.Equal(10, FileData.GetEnergy());

        FileData.AddDiamond(60);
        // With 60 diamonds the first pack costs 10 and adds 5 energy, taking it from 10 to 15.
        Click("Canvas/PopupBuyEnergy/Box/Image1/Button");
        Assert.Equal(15, FileData.GetEnergy());
        Assert.Equal(50, FileData.GetDiamond());

        Click("Canvas/ImageEnergy/Add");
        // The second pack costs the remaining 50 and starts 7200 seconds of unlimited energy. The
        // range allows for the time that passes during the test.
        Click("Canvas/PopupBuyEnergy/Box/Image2/Button");
        Assert.Equal(0, FileData.GetDiamond());
        Assert.InRange(Energy.UnlimitTime(), 7190, 7200);
        // While the unlimited period runs, using energy succeeds but leaves the count at 15.
        Assert.True(Energy.UseEnergy(1));
        Assert.Equal(15, FileData.GetEnergy());
        Wait(0.3f);
        // The label shows the remaining time as hours:minutes:seconds without zero padding. It
        // reads either just under two hours or exactly 2:0:0.
        Assert.Matches("<size=30>1:59:[0-9]+</size>|<size=30>2:0:0</size>", TextOf("Canvas/ImageEnergy/TextEnergy"));
    }

    [Fact]
    public void EnergyComesBackOnePointEachTenMinutesUpToTen()
    {
        ToHall();
        long now = Global.GetStampNow();
        FileData.SetEnergy(7);
        // 1300 seconds make two 600-second steps with 100 left over. Energy goes from 7 to 9, and
        // the last time moves to now minus 100, so the leftover still counts toward the next
        // point.
        FileData.SetEnergyLastTime(now - 1300);
        UIManagerMain.GetSingleton().mainHall.UpdateEnergy();
        Assert.Equal(9, FileData.GetEnergy());
        Assert.Equal(now - 100, FileData.GetEnergyLastTime());

        FileData.SetEnergy(3);
        // 60000 seconds would be worth 100 points, but the refill stops at 10.
        FileData.SetEnergyLastTime(now - 60000);
        UIManagerMain.GetSingleton().mainHall.UpdateEnergy();
        Assert.Equal(10, FileData.GetEnergy());
    }

    [Fact]
    public void UnlimitedTimeAddsTwoHoursFromTheEndOfARunningPeriod()
    {
        ToHall();
        FileData.AddEnergyUnlimitTime();
        long end = FileData.GetEnergyUnlimitTime();
        FileData.AddEnergyUnlimitTime();
        // A second purchase while a period is running extends its end by 7200 rather than
        // restarting the period from now.
        Assert.Equal(end + 7200, FileData.GetEnergyUnlimitTime());
    }

    [Fact]
    public void ShopListsTheStorePacksAndOnlyAPaidPurchaseCreditsDiamondsAndThePackReward()
    {
        ToHall();
        Click("Canvas/BottomMenu/BtnShop");
        Wait(0.5f);
        const string pack = "Canvas/PopupShop/scrollView/Viewport/Content/1002";
        Assert.Equal("4.99 $", TextOf(pack + "/labelPrice"));
        Assert.Equal(" 300", TextOf(pack + "/spriteNum/Text"));
        Assert.False(Shown(pack + "/OnSale"));

        // Without completed payments, the SDK is asked to pay for pack 1002 but no diamonds are
        // credited.
        Click(pack);
        Frame();
        Assert.Contains("SDKPay(" + Sdk.DeviceId + ", 1002)", Sdk.Calls);
        Assert.Equal(0, FileData.GetDiamond());

        // Once payments complete, the same click credits the pack's 300 diamonds. It also grants
        // the reward role 10 and reports the purchase to the SDK.
        Sdk.SetPaymentsComplete(true);
        Click(pack);
        Frame();
        Assert.Equal(300, FileData.GetDiamond());
        Assert.Equal("300", TextOf("Canvas/PopupShop/Title/TextDiamond"));
        Assert.True(FileData.hasBuyRole("10"));
        Assert.Contains("SDKOnPurchase(300, 0)", Sdk.Calls);
    }

    [Fact]
    public void CharactersListLockedAndUnlockedUnlockWithDiamondsSelectAndCloseReloadsTheCharacter()
    {
        ToHall();
        Click("Canvas/BtnTheme");
        Wait(0.5f);
        const string content = "Canvas/PopupTheme/ScrollView/Content/";
        Transform list = Find(content.TrimEnd('/')).transform;
        // Locked characters come first. The owned one carries an underscore prefix and comes last,
        // and the count reads 1 of 4.
        Assert.Equal(new[] { "theme3", "theme2", "theme10", "_theme1" }, list.Cast<Transform>().Select(t => t.name));
        Assert.Equal("1/4", TextOf("Canvas/PopupTheme/TextCount"));

        // With too few diamonds the click opens the shop instead of unlocking the character.
        Click(content + "theme2");
        Wait(0.5f);
        Assert.True(Shown("Canvas/PopupShop"));
        Assert.False(FileData.hasBuyRole("2"));
        Click("Canvas/PopupShop/Title/BtnBack");
        Wait(0.5f);

        FileData.AddDiamond(100);
        // With 100 diamonds the click spends them all and unlocks role 2.
        Click(content + "theme2");
        Assert.Equal(0, FileData.GetDiamond());
        Assert.True(FileData.hasBuyRole("2"));
        // A buy-type character from the unlock dialog.
        FileData.AddDiamond(50);
        // The unlock dialog shows characters[2] with 3 as its second argument. Buying spends the
        // 50 diamonds, unlocks role 3 and closes the dialog.
        UIManagerMain.GetSingleton().popupUnlock.ShowView(ConfigData.characters[2], 3);
        Wait(0.5f);
        Click("Canvas/PopupUnlock/View/BtnBuy");
        Wait(0.5f);
        Assert.True(FileData.hasBuyRole("3"));
        Assert.Equal(0, FileData.GetDiamond());
        Assert.False(Shown("Canvas/PopupUnlock"));

        // A card shown unlocked, then reused for a stage-unlock character whose stages were never saved.
        ItemTheme card = Find(content + "_theme2").GetComponent<ItemTheme>();
        var staged = new Character(new System.Collections.Generic.Dictionary<string, object>
        {
            { "clientId", 9 }, { "unlockType", 5 }, { "unlockNum", 1 }, { "gameType", ConfigData.tollGateModes[0].modeType },
        });
        // SetShow reports whether the character counts as unlocked. It gives false for the
        // stage-unlock character with no saved stages and true for one already owned.
        Assert.False(card.SetShow(staged, 0));
        Assert.True(card.SetShow(ConfigData.characters[1], 0));

        // Selecting the card and closing the list saves character type 2 and puts a Character2
        // clone under the player object.
        Click(content + "_theme2");
        Click("Canvas/PopupTheme/Title/BtnBack");
        Wait(0.5f);
        Assert.False(Shown("Canvas/PopupTheme"));
        Assert.Equal(2, FileData.GetCharacterType());
        Assert.Contains(Character.Cast<Transform>(), t => t.name == "Character2(Clone)" && !(t.gameObject == null));
    }

    [Fact]
    public void PickingAModeSavesItAndReloadsGroundSkyAndCharacter()
    {
        ToHall();
        // Mode card 0 saves theme 2 and swaps in the second ground, its sky and a character scaled
        // by 2, driven by the cube controller.
        PickMode(0);
        Assert.False(Shown("Canvas/PopupTollGate"));
        Assert.Equal(2, FileData.GetSelectTheme());
        Assert.Equal("Ground2(Clone)", Find("Ground").transform.GetChild(0).name);
        Assert.Equal("4a_sky01", Camera.main.transform.Find("sky").GetComponent<SpriteRenderer>().sprite.texture.name);
        Transform character = Character.GetChild(Character.childCount - 1);
        Assert.Equal(Vector3.one * 2, character.localScale);
        Assert.True(Character.GetComponent<CharacterCtrlCube>().enabled);
    }
}
