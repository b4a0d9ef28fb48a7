/*
 * Tests each sign-in button against a reachable fake server, then guest sign-in with no server
 * running, which falls back to local play.
 */
using UnityEngine;
using Xunit;

public class SignInTests : GameTest
{
    [Theory]
    [InlineData("BtnGuest", "0", true)]
    [InlineData("BtnFaceBook", "Facebook", false)]
    [InlineData("BtnTwitter", "Twitter", false)]
    public void EachSignInReachesTheHallOnlineAndOnlyAGuestIsOfferedFacebookOrTwitter(string button, string platform, bool notice)
    {
        ServerUp();
        Start();
        Click("Canvas/PopupLogin/View/" + button);
        Wait(1);
        Assert.True(Global.isLogin && !Global.localMode);
        Assert.Equal(platform, Global.platform);
        // The uid must come from the server's record for this account.
        Assert.Equal(Server.Players[Global.account].Uid, Global.uid);
        Assert.False(Shown("Canvas/PopupLogin"));
        Assert.Equal(notice, Shown("Canvas/PopupLoginNotice"));
        Assert.Contains("SDKHasLogin(" + Global.account + ", " + platform + ")", Sdk.Calls);
    }

    [Fact]
    public void WithTheServerUnreachableTheDeviceAccountPlaysLocally()
    {
        // ServerUp is not called, so the server is unreachable and the device id becomes the
        // stored account.
        Start();
        GuestSignIn();
        Assert.True(Global.isLogin && Global.localMode);
        Assert.Equal(Sdk.DeviceId, FileData.dicAccount[FileData.account]);
        Assert.False(Shown("Canvas/PopupLogin"));
        Assert.True(Shown("Canvas/BtnStart"));
    }
}
