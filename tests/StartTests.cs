/*
 * Tests startup timing: the start scene with config loaded, then the main scene with the sign-in
 * panel, and straight to the hall once an account is saved.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ConfigLoadsThenSplashThenSignInPanelOnFirstRunAndHallWithASavedAccount()
    {
        Start(false);
        // After about one second the config text is loaded but the start scene is still active;
        // about a second later the main scene is active.
        Wait(1.02f);
        Assert.Equal("start", Engine.ActiveScene);
        Assert.Equal("Jump Up", ConfigData.language.wordGameName);
        Wait(1.1f);
        Assert.Equal("main", Engine.ActiveScene);
        Assert.True(Shown("Canvas/PopupLogin"));

        GuestSignIn();
        // After the guest sign-in is saved, a restart skips the sign-in panel.
        Start();
        Assert.False(Shown("Canvas/PopupLogin"));
        Assert.Equal("Start", TextOf("Canvas/BtnStart/LabelStart"));
    }
}
