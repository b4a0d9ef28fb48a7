/*
 * Tests of the rank boards, energy gifts and mail between two guest accounts on one test server.
 * FriendPlays has to run first: it signs in on the friend's device, posts a score of 5 and keeps
 * the friend's uid. It then clears the device id and deletes DataPath so that the player's own
 * Start begins without the friend's local data. PlayerSignsIn then puts the same device id in
 * SDK_FRIENDS, which makes the friend show up in the player's boards and mail.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Two players on one server: a friend's device first, then this player with the friend in the SDK's list.
public class FriendsTests : GameTest
{
    /// <summary>
    /// Used as the friend's own device id and then as the one entry of the player's friend list.
    /// </summary>
    const string FriendDevice = "02:00:00:00:00:0f";
    /// <summary>
    /// Set by FriendPlays. Rank and mail rows are named by uid, so the tests build paths from it.
    /// </summary>
    string friendUid;

    /// <summary>The friend signs in on its own device and gets a score of 5 on the island board.</summary>
    void FriendPlays()
    {
        ServerUp();
        Environment.SetEnvironmentVariable("SDK_DEVICE_ID", FriendDevice);
        Start();
        GuestSignIn();
        UIManagerMain.GetSingleton().mainHall.net.UpdateScore(5, 1);
        friendUid = Global.uid;
        // Cleared so that the player's Start does not sign in as the friend.
        Environment.SetEnvironmentVariable("SDK_DEVICE_ID", null);
        Directory.Delete(DataPath, true);
    }

    void PlayerSignsIn()
    {
        Environment.SetEnvironmentVariable("SDK_FRIENDS", FriendDevice);
        Start();
        GuestSignIn();
        // Closes the popups that show after signing in, so clicks reach the hall.
        Click("Canvas/PopupGoodNews/btnClose");
        Click("Canvas/PopupLoginNotice/btnLater");
        Wait(0.5f);
    }

    public override void Dispose()
    {
        // Cleared so that later tests do not start with a friend in their list.
        Environment.SetEnvironmentVariable("SDK_FRIENDS", null);
        base.Dispose();
    }

    [Fact]
    public void RankShowsThreeBoardsWithFriendsSwitchesMarksOwnRowAndSendsEnergyOnceIn20Hours()
    {
        FriendPlays();
        PlayerSignsIn();
        Click("Canvas/BottomMenu/BtnRank");
        Wait(0.5f);
        Assert.Equal("Island", TextOf("Canvas/PopupRank/TopList/btnCenter/GameObject"));
        string row = "Canvas/PopupRank/ScrollView/Content/";
        // The friend's row shows its score of 5 and rank 1. Only the player's own row shows the
        // ImageMySelf mark.
        Assert.Equal("5", TextOf(row + friendUid + "/LabelScore"));
        Assert.Equal("1", TextOf(row + friendUid + "/LabelRank"));
        Assert.True(Shown(row + Global.uid + "/ImageMySelf"));
        Assert.False(Shown(row + friendUid + "/ImageMySelf"));

        Click(row + friendUid + "/btnSend");
        // The gift is stored on the friend's server record under the sender's uid.
        Assert.Equal(new[] { Global.uid }, Server.ByUid(friendUid).Gifts);
        Wait(0.1f);
        // The countdown starts at 20 hours, so it shows 20:00 or 19:59 once a second has passed.
        Assert.Matches("^(19:59|20:00)$", TextOf(row + friendUid + "/btnSend/GameObject"));
        Click(row + friendUid + "/btnSend");
        // A second click during the countdown sends nothing.
        Assert.Single(Server.ByUid(friendUid).Gifts);

        Click("Canvas/PopupRank/TopList/btnLeft");
        Wait(0.5f);
        Assert.Equal("Castle", TextOf("Canvas/PopupRank/TopList/btnCenter/GameObject"));
        // Two steps left go from Island to Castle to Mountain, with Castle then on the right
        // button. The mountain board has two rows.
        Click("Canvas/PopupRank/TopList/btnLeft");
        Wait(0.5f);
        Assert.Equal("Mountain", TextOf("Canvas/PopupRank/TopList/btnCenter/GameObject"));
        Assert.Equal("Castle", TextOf("Canvas/PopupRank/TopList/btnRight/GameObject"));
        Assert.Equal(2, Find("Canvas/PopupRank/ScrollView/Content").transform.childCount);

        // A board whose answer has not arrived slides in empty, and the switch still works.
        PopupRank.jsonResult[0] = null;
        Click("Canvas/PopupRank/TopList/btnRight");
        Wait(0.5f);
        Assert.Equal("Castle", TextOf("Canvas/PopupRank/TopList/btnCenter/GameObject"));
        Assert.Equal(0, Find("Canvas/PopupRank/ScrollView/ContentAnother").transform.childCount);
        Click("Canvas/PopupRank/TopList/btnRight");
        Wait(0.5f);
        Assert.Equal("Island", TextOf("Canvas/PopupRank/TopList/btnCenter/GameObject"));
    }

    [Fact]
    public void SendingEnergyWaitsTwentyHoursFromTheLastSend()
    {
        FriendPlays();
        PlayerSignsIn();
        Click("Canvas/BottomMenu/BtnRank");
        Wait(0.5f);
        string send = "Canvas/PopupRank/ScrollView/Content/" + friendUid + "/btnSend";
        // Sets the last send 20 hours less 5 seconds ago (now − 72000 + 5), so 5 seconds remain.
        // The Wait(6) below outlasts them.
        PlayerPrefs.SetString("SEND" + friendUid, (Global.GetStampNow() - 20 * 3600 + 5).ToString());
        // Makes the row read the changed stamp again at once.
        Find(send).transform.parent.GetComponent<ItemRank>().ShowTimeCount();
        Click(send);
        Assert.Empty(Server.ByUid(friendUid).Gifts);
        Wait(6);
        Click(send);
        Assert.Single(Server.ByUid(friendUid).Gifts);
    }

    [Fact]
    public void FriendsHeadsShowAheadDuringPlayAndTheLineNearTheirScore()
    {
        FriendPlays();
        PlayerSignsIn();
        PickMode(1);
        PlayRound();
        // Before any landing, the friend's head waits ahead with its score of 5, and no second
        // head is shown.
        Assert.True(Shown("LineCanvas/PreShow/Head1"));
        Assert.False(Shown("LineCanvas/PreShow/Head2"));
        Assert.Equal("5", TextOf("LineCanvas/PreShow/Head1/Score"));
        // After one landing, the mile line and the friend's head on it are shown, and the head
        // before the line is hidden.
        JumpOnto(Find("CubeContent").transform.GetChild(0).gameObject);
        Assert.True(Shown("LineCanvas/MileLine/Line"));
        Assert.True(Shown("LineCanvas/MileLine/Content/Head1"));
        Assert.False(Shown("LineCanvas/PreShow/Head1"));
    }

    [Fact]
    public void MailListsGiftsFromFriendsAndAcceptingOneAddsEnergyAndClearsTheRedDot()
    {
        FriendPlays();
        PlayerSignsIn();
        string playerUid = Global.uid;
        // The gift is put on the server directly. After the restart, the red dot shows and the
        // server's list is empty, so Start took the gifts in.
        Server.ByUid(playerUid).Gifts.Add(friendUid);
        Start();
        Wait(1);
        Click("Canvas/PopupLoginNotice/btnLater");
        Wait(0.5f);
        Assert.True(Shown("Canvas/BottomMenu/BtnMail/Point"));
        Assert.Empty(Server.ByUid(playerUid).Gifts);

        Click("Canvas/BottomMenu/BtnMail");
        Wait(0.5f);
        string item = "Canvas/PopupMail/ScrollView/Viewport/Content/" + friendUid;
        Assert.Equal("Guest " + friendUid, TextOf(item + "/LabelName"));
        Click(item + "/btnReceive");
        Assert.True(Shown("Canvas/PopupMail/Alert"));
        Click("Canvas/PopupMail/Alert/BtnSure");
        // Accepting the one gift leaves 11 energy and clears the red dot.
        Assert.Equal(11, FileData.GetEnergy());
        Assert.False(Shown("Canvas/BottomMenu/BtnMail/Point"));
        // The accepted gift's row is gone from the list.
        Assert.True(Engine.Lookup(item) == null);
    }
}
