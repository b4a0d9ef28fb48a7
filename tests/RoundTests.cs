/*
 * Starts rounds in each mode and checks what starting does: one energy is spent, the hall is
 * hidden, floors or blocks are made, and a tap makes the character jump. The Theory maps hall card
 * 2 to mode 0, which builds under CastleContent, and cards 1 and 0 to the cube modes, whose blocks
 * slide. It also checks a start during a running round and a start with no energy left.
 */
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
        // Containers away from the world's origin, as a screen canvas is.
        Find("Canvas").transform.position = new Vector3(375, 667, 0);
        Find("CubeContent").transform.position = new Vector3(0, 1, 0);
        Transform effect = Find("Canvas/EnergyEffect").transform;
        Vector3 effectStart = effect.localPosition;
        PlayRound();
        // The energy effect returns to its start even though the canvas sits away from the origin.
        Assert.Equal(effectStart, effect.localPosition);
        Assert.Equal(9, FileData.GetEnergy());
        Assert.False(Shown("Canvas/BtnStart"));
        Assert.True(Game.isStartGame);
        Transform floors = Find(content).transform;
        Assert.True(floors.childCount > 0);
        if (mode != 0)
        {
            Transform cube = floors.GetChild(floors.childCount - 1);
            // In the cube modes the newest block moves on every frame.
            float x = cube.position.x;
            Frame();
            Assert.NotEqual(x, cube.position.x);
            // Blocks from either side slide at their own level: 0.7 a level, offset 0.35.
            for (int i = 0; i < floors.childCount; i++)
                Assert.Equal(i * 0.7f + 0.35f, floors.GetChild(i).localPosition.y, 3);
        }
        float y = Character.position.y;
        // A tap lifts the character within a tenth of a second.
        Engine.Tap();
        Wait(0.1f);
        Assert.True(Character.position.y > y);
    }

    [Fact]
    public void ARoundStartedWhileOneRunsEndsItAndStillMakesBlocks()
    {
        StartRound(1);
        GameManager.GetSingleton().StartGame();
        Wait(2);
        Assert.True(Game.isStartGame);
        Assert.True(Find("CubeContent").transform.childCount > 0);
    }

    [Fact]
    public void WithNoEnergyLeftStartOpensTheBuyEnergyPopup()
    {
        ToHallWithMode(2);
        FileData.SetEnergy(0);
        // With the last refill time set to now, InitEnergy restores no points, so energy stays at
        // 0 and starting must ask for more.
        FileData.SetEnergyLastTime(Global.GetStampNow());
        GameManager.GetSingleton().energyCtrl.InitEnergy();
        Click("Canvas/BtnStart");
        Wait(1);
        Assert.True(Shown("Canvas/PopupBuyEnergy"));
        Assert.False(Game.isStartGame);
    }
}
