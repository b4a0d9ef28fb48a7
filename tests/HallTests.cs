/*
 * Walks a guest player's hall after sign-in. It covers the diamond and energy labels, the red dots
 * on buttons, the best-score label, the button intro animation, the mail panel, and logging out
 * through the head button. Once energy drops below 10, the energy label adds a refill countdown.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HallTests : GameTest
{
    [Fact]
    public void HallShowsDiamondsEnergyCountdownBestScoreRedDotsAndTheHeadOpensLogoutThatEndsAtSignIn()
    {
        Start();
        GuestSignIn();
        Click("Canvas/PopupGoodNews/btnClose");
        Wait(0.5f);
        Assert.Equal("0", TextOf("Canvas/ImageDiamond/TextDiamond"));
        Assert.StartsWith("10", TextOf("Canvas/ImageEnergy/TextEnergy"));
        Assert.True(Shown("Canvas/BtnTollGate/Point"));
        Assert.True(Shown("Canvas/BtnTheme/Point"));
        Assert.False(Shown("Canvas/BottomMenu/BtnMail/Point"));

        GameManager.GetSingleton().energyCtrl.UseEnergy(1);
        Wait(0.3f);
        // The countdown reads 10:0 or 9:59, depending on whether a second has passed since the
        // energy was used.
        Assert.Matches("^9<size=30>  (10:0|9:59)</size>$", TextOf("Canvas/ImageEnergy/TextEnergy"));

        FileData.SetScore(0, 7);
        UIManagerMain.GetSingleton().mainHall.UpdateMaxScore();
        Assert.Equal("7", TextOf("Canvas/TextMax"));

        MainHall hall = UIManagerMain.GetSingleton().mainHall;
        // The button is hidden first; the intro coroutine must then bring it back to full scale
        // within a second.
        hall.HideAnim();
        hall.StartCoroutine(hall.uiAnim(new List<Transform> { Find("Canvas/BottomMenu/BtnMail").transform }));
        Wait(1);
        Assert.Equal(Vector3.one, Find("Canvas/BottomMenu/BtnMail").transform.localScale);
        Click("Canvas/BottomMenu/BtnMail");
        Wait(0.5f);
        Click("Canvas/PopupMail/Title/BtnBack");
        Wait(0.5f);

        Assert.False(Shown("Canvas/BtnLogout"));
        Click("Canvas/BtnHead");
        Wait(0.5f);
        Assert.True(Shown("Canvas/BtnLogout"));
        Click("Canvas/BtnLogout");
        Wait(0.5f);
        Assert.False(Global.isLogin);
        Assert.True(Shown("Canvas/PopupLogin"));
    }
}
