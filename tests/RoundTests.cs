using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    [Theory]
    [InlineData(2, 0, "CastleContent")]
    [InlineData(1, 1, "CubeContent")]
    [InlineData(0, 2, "CubeContent")]
    public void StartSpendsEnergyHidesTheHallMakesSlidingFloorsAndATapJumps(int card, int mode, string content)
    {
        ToHallWithMode(card);
        Assert.Equal(mode, FileData.GetSelectTheme());
        PlayRound();
        Assert.Equal(9, FileData.GetEnergy());
        Assert.False(Shown("Canvas/BtnStart"));
        Assert.True(Game.isStartGame);
        Transform floors = Find(content).transform;
        Assert.True(floors.childCount > 0);
        if (mode != 0)
        {
            Transform cube = floors.GetChild(floors.childCount - 1);
            float x = cube.position.x;
            Frame();
            Assert.NotEqual(x, cube.position.x);
        }
        float y = Character.position.y;
        Engine.Tap();
        Wait(0.1f);
        Assert.True(Character.position.y > y);
    }

    [Fact]
    public void WithNoEnergyLeftStartOpensTheBuyEnergyPopup()
    {
        ToHallWithMode(2);
        FileData.SetEnergy(0);
        FileData.SetEnergyLastTime(Global.GetStampNow());
        GameManager.GetSingleton().energyCtrl.InitEnergy();
        Click("Canvas/BtnStart");
        Wait(1);
        Assert.True(Shown("Canvas/PopupBuyEnergy"));
        Assert.False(Game.isStartGame);
    }
}
