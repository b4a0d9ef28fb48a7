/*
 * Each test starts a round in one mode with StartRound (0, 1 and 2 are the mountain, island and
 * castle rounds, going by the test names). It then moves time on with Wait or Frame and sends the
 * message a contact would raise straight to the character, an arrow, a spawner or a diamond. Last
 * it checks the score, whether the round is still running, the saved records and the text on
 * screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The physics engine's part is played here: the contacts Unity would send are sent by the test.
public class ContactTests : GameTest
{
    /// <summary>
    /// Looked up on every use. The stub's GetChild creates children that are missing, so getting a
    /// cube by index does not prove the round spawned it.
    /// </summary>
    static Transform Cubes { get { return Find("CubeContent").transform; } }

    [Fact]
    public void IslandLandingScoresAndASideHitEndsTheRound()
    {
        StartRound(1);
        GameObject first = Cubes.GetChild(0).gameObject;
        // Landing on the first island cube scores 1, counts one cube and parents the character to
        // that cube, so it rides along with it.
        JumpOnto(first);
        Assert.Equal(1, Game.nowScore);
        Assert.Equal(1, Game.cubesCount);
        Assert.Equal(first.transform, Character.parent);
        Assert.Equal("1", TextOf("Canvas/TextScoreInGame"));

        Wait(2);
        GameObject next = Cubes.GetChild(1).gameObject;
        // The tag makes the game treat the hit as a cube. Moving the cube to the character's
        // height turns it into a side hit rather than a landing.
        next.tag = "cubeObj";
        next.transform.position = new Vector3(next.transform.position.x, Character.position.y, 0);
        Character.SendMessage("OnCollisionEnter", new Collision(next));
        Assert.False(Game.isStartGame);
        // The round's score of 1 is saved as mode 1's best.
        Assert.Equal(1, FileData.GetScore(1));
    }

    [Fact]
    public void CastleLandingScoresAMissedJumpEndsTheRoundAndMonstersKill()
    {
        StartRound(2);
        Transform floors = Find("CastleContent").transform;
        JumpOnto(floors.GetChild(0).gameObject);
        Assert.Equal(1, Game.nowScore);
        Assert.Equal(11, floors.childCount);

        // A tap jumps with nothing under the character, and a second later the round is over.
        Engine.Tap();
        Wait(1);
        Assert.False(Game.isStartGame);

        // Restarts straight into the first castle, without going back through the hall.
        Game.Init(0, 0, null, ConfigData.castleModes[0].castles[0]);
        Game.StartGame();
        Wait(1);
        // A bare object with the Monster tag is enough to end the round, with no component on it.
        var monster = new GameObject("Bullet") { tag = "Monster" };
        Character.SendMessage("OnCollisionEnter", new Collision(monster));
        Assert.False(Game.isStartGame);
    }

    [Fact]
    public void CastleArrowsFlyFromTheirFloorAndVanishOnTheCharacter()
    {
        StartRound(2);
        Wait(1);
        Arrow arrow = Object.FindObjectOfType<Arrow>();
        Assert.NotNull(arrow);
        float x = arrow.transform.position.x;
        Frame();
        Assert.NotEqual(x, arrow.transform.position.x);
        // The arrow only reacts to an object with this tag.
        Character.tag = "character";
        arrow.SendMessage("OnCollisionEnter", new Collision(Character.gameObject) { });
        // Destroy takes effect at the end of the frame. After it, the == of Object counts the
        // destroyed arrow as null.
        Frame();
        Assert.True(arrow == null);
    }

    [Fact]
    public void MountainPerfectLandingsAddTheStreakBonus()
    {
        StartRound(0);
        Wait(8);
        Transform[] cubes = Enumerable.Range(0, 3).Select(i => Cubes.GetChild(i)).ToArray();
        foreach (Transform cube in cubes)
        {
            // Each cube is stopped and moved to x 0 so that each landing lines up with the one
            // before it.
            cube.GetComponent<CubeObj>().Stop();
            cube.position = new Vector3(0, cube.position.y, 0);
            JumpOnto(cube.gameObject);
        }
        // Three landings, the last two at the same x as the one before: a streak of 1 earns perfectScore[0].
        Assert.Equal(3 + ConfigData.tollGateModes[0].tollGates[0].perfectScore[0], Game.nowScore);
        // Together with the line above, this shows that perfectScore[0] is 1 in the loaded config:
        // 3 + 1 = 4.
        Assert.Equal("4", TextOf("Canvas/TextScoreInGame"));
        // The streak's flash brightens the perfect blocks' emission, then fades it back out.
        Wait(1);
        // The material and its colour table are private, so reflection reads them. The red of the
        // emission is back near zero a second after the flash.
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        object material = typeof(CubeCtrl).GetField("changeMaterial", flags).GetValue(GameManager.GetSingleton().cubeCtrl);
        var colors = (System.Collections.Generic.Dictionary<string, Color>)typeof(Material).GetField("colors", flags).GetValue(material);
        Assert.True(colors["_EmissionColor"].r <= 0.01f);
    }

    [Fact]
    public void CastleArrowSpawnersShootOneVolleyAtATimeAndShootAgainWhenSeenAgain()
    {
        StartRound(2);
        ArrowAI spawner = Object.FindObjectOfType<ArrowAI>();
        // Arrows start at local x -2 and fly on: those still near it were just shot.
        System.Func<int> justShot = () => spawner.transform.Cast<Transform>().Count(t => t.localPosition.x < -1.5f);
        // Waits up to 3 seconds for the first volley to leave the spawner.
        WaitUntil(() => justShot() > 0, 3);
        // The engine's part: the spawner is first drawn, leaves the screen, then comes back.
        spawner.SendMessage("OnBecameVisible");
        Wait(0.1f);
        // Only one arrow is still near x -2 after the spawner comes into view, so it shot one
        // volley and no more.
        Assert.Equal(1, justShot());
        spawner.SendMessage("OnBecameInvisible");
        // Three seconds let the earlier arrows fly past -1.5 before the spawner is seen again.
        Wait(3);
        spawner.SendMessage("OnBecameVisible");
        Wait(0.1f);
        Assert.Equal(1, justShot());
    }

    [Fact]
    public void PickingUpADiamondAddsOne()
    {
        StartRound(1);
        GameObject diamond = Find("Diamond(Clone)");
        Character.tag = "character";
        // The diamond gets the trigger with the character's collider, as the physics engine would
        // send it.
        diamond.GetComponent<DiamondObj>().SendMessage("OnTriggerEnter", Character.GetComponent<BoxCollider>());
        Assert.Equal(1, FileData.GetDiamond());
        // The pickup is also reported to the SDK with the new total.
        Assert.Contains("SDKDiamondOutput(1, 0)", Sdk.Calls);
        Wait(3.1f);
        // The diamond is gone about 3 seconds after the pickup.
        Assert.True(diamond == null);
    }

    [Fact]
    public void ReachingTheStageScoreWinsAndRecordsTheStage()
    {
        ToHallWithMode(0);
        TollGate stage = ConfigData.tollGateModes[0].tollGates[0];
        Game.Init(2, ConfigData.tollGateModes[0].modeType, stage, null);
        // Sets the mode's saved stage to "0" so the test can see it move.
        PlayerPrefs.SetString(ConfigData.tollGateModes[0].name + "Score", "0");
        Game.StartGame();
        // Gives the round time to lay out its cubes before the jumps, since GetChild would
        // otherwise create empty ones.
        Wait(stage.mileScore * 2.6f + 1);
        for (int i = 0; i < stage.mileScore; i++) JumpOnto(Cubes.GetChild(i).gameObject);
        Assert.False(Game.isStartGame);
        Wait(4.1f);
        // Winning stage 0 records "1" as the mode's stage, and the hall's start button is shown
        // again.
        Assert.Equal("1", PlayerPrefs.GetString(ConfigData.tollGateModes[0].name + "Score"));
        Assert.True(Shown("Canvas/BtnStart"));
    }
}
