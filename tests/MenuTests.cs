/*
 * Tests the hall menu's items: sound, about-us, rating, quality, info sending, binding a guest to
 * an account, quitting and logging out. OpenMenu signs in as a guest, online when asked so that
 * the server holds the player. It closes the pop-ups shown after sign-in and opens the menu.
 * Finally it routes Debug output into a log, so the links each item opens can be checked.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    const string Menu = "Canvas/PopupMenu/ScrollView/Viewport/Content/";
    StringWriter log;

    void OpenMenu(bool online)
    {
        if (online) ServerUp();
        Start();
        GuestSignIn();
        Click("Canvas/PopupGoodNews/btnClose");
        // The login notice is raised only on the online path here, so it is closed only then.
        if (online) Click("Canvas/PopupLoginNotice/btnLater");
        Wait(0.5f);
        Click("Canvas/BottomMenu/BtnMenu");
        Wait(0.5f);
        log = new StringWriter();
        Debug.Output = log;
    }

    [Fact]
    public void SoundAboutUsCommentQualityAndSendInfoAct()
    {
        OpenMenu(false);
        Click(Menu + "btnMusic");
        // voiceOn set to 1 means sound off: both audio sources are muted and the label says so.
        Assert.Equal(1, PlayerPrefs.GetInt("voiceOn"));
        Assert.True(Find("Music").GetComponent<AudioSource>().mute);
        Assert.True(Find("Sound").GetComponent<AudioSource>().mute);
        Assert.Equal("Sound off", TextOf(Menu + "btnMusic/Text"));

        Click(Menu + "btnAboutUs");
        Wait(0.5f);
        Click("Canvas/PopupAboutUs/Content/ImageWeb");
        Assert.Contains("OpenURL: http://", log.ToString());
        Click(Menu + "btnComment");
        Assert.Contains("OpenURL: https://play.google.com/", log.ToString());

        Click(Menu + "Setting");
        Wait(0.5f);
        Click("Canvas/PopupSetting/Box/ToggleGroup/ToggleLow");
        Click("Canvas/PopupSetting/Box/Button");
        Assert.Equal(2, PlayerPrefs.GetInt("QUALITY"));
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.Equal(AnisotropicFiltering.Disable, QualitySettings.anisotropicFiltering);

        Click(Menu + "SendInfo/State");
        Assert.Contains("changeStatus(True)", Sdk.Calls);
    }

    [Fact]
    public void BindingAGuestMovesItsDataToTheNewAccount()
    {
        OpenMenu(true);
        string guest = Global.account;
        string uid = Global.uid;
        FileData.AddDiamond(7);
        // Binding moves the server record from the guest account to the platform account. The uid
        // and the saved diamonds are kept.
        Click(Menu + "btnBind");
        Frame();
        Assert.Equal("Facebook-" + Sdk.DeviceId, Global.account);
        Assert.Equal("Facebook", FileData.dicAccount[FileData.platform]);
        Assert.Equal(uid, Server.Players[Global.account].Uid);
        Assert.False(Server.Players.ContainsKey(guest));
        FileData.GetPlayerInfoByAccount(Global.account);
        Assert.Equal(7, FileData.GetDiamond());
    }

    [Fact]
    public void LogoutGoesBackToSignInAndQuitIsForAndroidOnly()
    {
        OpenMenu(false);
        Assert.True(Shown(Menu + "btnQuit"));
        Click(Menu + "btnQuit");
        Click("GameObject/PopupCommon/BtnSure");
        Assert.True(Engine.QuitRequested);

        // Restarting on an iPhone platform with the same data folder returns to the hall still
        // signed in, and there the quit item is hidden.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start();
        Wait(1);
        Click("Canvas/BottomMenu/BtnMenu");
        Wait(0.5f);
        Assert.False(Shown(Menu + "btnQuit"));
        Click(Menu + "btnLogout");
        Wait(0.5f);
        Assert.False(Global.isLogin);
        Assert.True(Shown("Canvas/PopupLogin"));
    }
}
