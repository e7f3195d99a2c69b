/*
 * Plays the game through scripted input and checks the results. Each test starts a scene with
 * Play, feeds click, touch and wait commands through Play.Run, then checks game fields, the text
 * snapshot from Commands.Show and object lifetimes. FlyTo and PeckAt launch weakly and then place
 * the bird by hand, so a chosen target can be hit without relying on a real flight path. Play.Game
 * changes when the Main scene reloads, so a reference taken before a reload points at the old
 * game.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 5 played through the scenes the example builds.</summary>
public class RunTests
{
    /// <summary>
    /// Reads Play.Game on every access, so it always gives the current game's player, even after a
    /// scene reload.
    /// </summary>
    static Woodpecker Bird { get { return Play.Game.player; } }

    /// <summary>Launches with a short pull once input is back, then holds the bird still in front of where (+ up).</summary>
    internal static void FlyTo(Transform where, float up = 0f)
    {
        // The first wait lets input come back. The drag from y 900 to 750 is a 150-pixel pull, so
        // the launch stays weak. The last wait lets the flight start before the bird is moved.
        Play.Run("wait 1", "down 540 900", "move 540 750", "up", "wait 0.6");
        // z is fixed at -1 so the bird sits in front of the boards. up shifts only y.
        Bird.transform.position = new Vector3(where.position.x, where.position.y + up, -1f);
        // Clears the launch speed so the bird stays at the target until the peck that follows.
        Bird.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    static void PeckAt(GameObject target)
    {
        FlyTo(target.transform);
        // A tap with no move is the peck, made while the bird is in front of the target.
        Play.Run("down 540 900", "up");
    }

    [Fact]
    public void Launch_CancelQuits_TheLogoHoldReloadsMainOnce()
    {
        Play.Start();
        Play.Run("click Cancel");
        // Cancel on the first dialog only asks the engine to quit; no game starts.
        Assert.True(Engine.quitRequested);

        Play.Start();
        Play.Run("click Agree", "wait 1");
        GameManager first = Play.Game;
        // The fade image stays transparent at 1 s. By 4.5 s the Main scene has reloaded, giving a
        // new GameManager, and the fade is opaque. At 9.5 s the same instance remains, so the
        // reload happens once.
        Image fade = Yodo1SDKManager.Instance.GetComponent<Splash>().fade;
        Assert.Equal(0f, fade.color.a);
        Play.Run("wait 3.5");
        GameManager reloaded = Play.Game;
        Assert.NotSame(first, reloaded);
        Assert.Equal(1f, fade.color.a);
        Play.Run("wait 5");
        Assert.Same(reloaded, Play.Game);
    }

    [Fact]
    public void Menu_HidesTheBestUntilARun_ButtonsFollowTheRemoteSwitchAndDebugMode()
    {
        Play.Start();
        // Set before Agree so the startup read of the remote switch sees it. With the switch on,
        // the menu lists SwitchRole.
        Yodo1U3dSDK.RemoteParams["m_changerole"] = "true";
        Play.Run("click Agree", "wait 5");
        string menu = Commands.Show();
        Assert.DoesNotContain("BestHeight=", menu);
        Assert.Contains("Leaderboard, KTPlay, SwitchRole", menu);

        // Turns on debug mode and InfiniteRevive, then plays one round: a 450-pixel pull, a peck,
        // 8 s for the run to end, and Home.
        Play.Run("click Debug", "click InfiniteRevive(Clone)", "click CloseDebug", "click Play",
            "down 540 900", "move 540 450", "up", "wait 0.6", "down 540 900", "up", "wait 8", "click Home", "wait 1");
        menu = Commands.Show();
        Assert.True(Play.Game.highScore > 0);
        Assert.Contains("BestHeight=" + Play.Game.highScore, menu);
        // After the run, the menu shows the best height, and the button list has Debug but no
        // longer Leaderboard or KTPlay.
        Assert.Contains("buttons=[Play, OpenSettings, SwitchRole, Debug]", menu);
    }

    [Fact]
    public void Run_ClimbsScrollAndRespawnPlanksAndTrunks_DifficultyRises_AMissFallsToTheEnd()
    {
        Play.ToMenu();
        Play.Run("click Play");
        PlankManager planks = Play.Game.plankManager;
        Plank firstPlank = planks.activePlanks[0];
        Trunk firstTrunk = Play.Game.trunkManager.activeTrunks[0];
        Assert.Equal(GameManager.GameState.Game, Play.Game.gameState);
        // At the start the bird is a child of the first plank, so it moves with it.
        Assert.Same(firstPlank.transform, Bird.transform.parent);

        int height = 0;
        // Each of five climbs must raise furthestDistanceTravelled strictly.
        for (int i = 0; i < 5; i++)
        {
            Play.Run("wait 1");
            Assert.True(Play.Climb());
            Assert.True(Play.Game.furthestDistanceTravelled > height);
            height = Play.Game.furthestDistanceTravelled;
        }
        Assert.Contains("Score=" + height, Commands.Show());
        // Unity's overloaded == treats destroyed objects as null, so this shows the first plank
        // and trunk were destroyed once scrolled past. Assert.Null uses plain reference checks and
        // would miss that.
        Assert.True(firstPlank == null && firstTrunk == null);
        Assert.Equal(3, planks.activePlanks.Count);
        // The newest plank is spawned more than 20 units above the bird.
        Assert.True(planks.activePlanks.Last().transform.position.y > Bird.transform.position.y + 20f);
        Assert.Equal(2, Play.Game.trunkManager.activeTrunks.Count);
        Assert.Equal(2f, Play.Game.difficultyLevel.Value);

        // The peck comes 0.4 s into a long flight instead of at a landing, and it is expected to
        // score MISS!.
        Play.Run("wait 1", "down 540 900", "move 540 450", "up", "wait 0.4", "down 540 900", "up");
        Assert.Contains("Bonus=MISS!", Commands.Show());
        Play.Run("wait 8");
        Assert.Equal(GameManager.GameState.EndGame, Play.Game.gameState);
        Play.Run("click Restart", "wait 3");
        // Restart puts both difficulty change values back to 80.
        Assert.Equal(80, Play.Game.difficultHeightChange);
        Assert.Equal(80, Play.Game.difficultyPlankChange);
    }

    [Fact]
    public void Tutorial_HintsSlowTheFirstThreeFlights_AndCheersLandingsTwoToFive()
    {
        Play.ToMenu();
        Play.Run("click Play");
        Assert.Contains("DragHint=", Commands.Show());
        // Expected Time.timeScale just after each of the four launches: slowed for the first
        // three, normal for the fourth.
        float[] timeScales = { 0.1f, 0.3f, 0.75f, 1f };
        // The run's start counts as the first landing, so these cheers belong to landings two to
        // five in order.
        string[] cheers = { "YES!", "GREAT!", "NICE!", "LETS GO!" };
        for (int i = 0; i < 4; i++)
        {
            float start = Bird.transform.position.y;
            Play.Run("wait 1", "down 540 900", "move 540 450", "up", "wait 0.6");
            Assert.Equal(timeScales[i], Time.timeScale, 3);
            Assert.Contains("TapHint=", Commands.Show());
            RaycastHit hit;
            // Steps frames until the bird is over 4 units above its start and a ray cast along +z
            // from 2 units behind it hits a collider named Board. The 900-frame cap stops a missed
            // board from hanging the test.
            for (int frame = 0; frame < 900 && !(Bird.transform.position.y > start + 4f
                && Physics.Raycast(Bird.transform.position + Vector3.back * 2f, Vector3.forward, out hit, 100f) && hit.collider.name == "Board"); frame++)
            {
                Engine.Frame();
            }
            Play.Run("down 540 900", "up");
            Assert.True(Bird.Attached);
            Assert.Contains("Bonus=" + cheers[i], Commands.Show());
        }
    }

    [Fact]
    public void Targets_ChainPopsBonuses_PowerTeleports_GuideIsRedForThreeJumps_WingsBoost()
    {
        Play.ToMenu();
        Play.Run("click Play");
        GameManager game = Play.Game;
        // The second plank is given bonus targets and then spawns under a fixed seed, so the roll
        // is known.
        Plank plank = game.plankManager.activePlanks[1];
        plank.AllowBonusTarget = true;
        Random.InitState(1); // a roll under 40: a bonus target on marker 0
        plank.SpawnTargets();
        PeckAt(plank.activeTargets.Single());
        Assert.Contains("Bonus=NICE!", Commands.Show());
        // The first peck scores 10. The second target brings the total to 30, so it is worth 20.
        Assert.Equal(10, game.currentScore);
        PeckAt(plank.activeTargets.Single(t => t.name == "Target2(Clone)"));
        Assert.Equal(30, game.currentScore);
        // Taken before the power target is pecked. Five seconds later the bird is a child of this
        // newest plank.
        Plank newest = game.plankManager.activePlanks.Last();
        PeckAt(plank.activeTargets.Single(t => t.name == "PowerTarget(Clone)"));
        Play.Run("wait 5");
        Assert.Same(newest.transform, Bird.transform.parent);

        newest.AllowBonusTarget = true;
        Random.InitState(0); // a roll from 42 to 79: a guide target
        newest.SpawnTargets();
        PeckAt(newest.activeTargets.Single());
        Bird.transform.position = new Vector3(0f, Bird.transform.position.y, -1f); // clear of the targets above
        // The guide stays red for exactly three climbs and loses the colour after the third.
        for (int jump = 0; jump < 3; jump++)
        {
            Assert.Equal(Color.red, game.trajectoryRenderer.material.color);
            Play.Run("wait 1");
            Assert.True(Play.Climb());
        }
        Assert.NotEqual(Color.red, game.trajectoryRenderer.material.color);

        // With wingSpawnScore at 0, the next plank is expected to bring exactly one wing, which
        // Single below requires.
        game.wingSpawnScore = 0;
        game.plankManager.SpawnPlank(false);
        float before = Bird.transform.position.y;
        Play.Run("wait 0.5", "down 540 900", "move 540 750", "up", "wait 0.2");
        // Moving the wing onto the bird in mid-flight makes the pickup. After 6 s the bird has
        // landed more than 50 units higher.
        game.wingList.Single().transform.position = Bird.transform.position;
        Play.Run("wait 6");
        Assert.True(Bird.Attached);
        Assert.True(Bird.transform.position.y > before + 50f);
        // Every marker a boost may fly to lies on its board.
        foreach (GameObject prefab in game.plankManager.plankCollections.SelectMany(c => c.planks))
            Assert.All(prefab.GetComponent<Plank>().targets, t => Assert.True(System.Math.Abs(t.transform.localPosition.x) < prefab.transform.GetChild(0).localScale.x / 2f));
    }
}
