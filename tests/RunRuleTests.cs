/*
 * Tests the run rules by calling PlankManager, Plank, Woodpecker and StaticString directly on the
 * menu scene that Play.ToMenu builds. Random.InitState fixes the rolls so each outcome repeats.
 * Plank tiers by level, difficulty steps, plank stacking, target rolls and hit chains, attaching,
 * and the analytics key builders are each checked at their boundaries. Most cases set state on
 * GameManager or a plank and then call one method.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules a run rests on: plank tiers, difficulty, stacking, targets, attaching, analytics keys.</summary>
public class RunRuleTests
{
    /// <summary>
    /// Each row gives the plank level, the tiers (0 to 2) seen in 400 seeded rolls, and the most
    /// frequent tier. Level 11 falls back to tier 0 alone.
    /// </summary>
    [Theory]
    [InlineData(1, "0", 0)]
    [InlineData(2, "0", 0)]
    [InlineData(3, "0,1", 1)]
    [InlineData(4, "0,1", 1)]
    [InlineData(5, "0,1,2", 1)]
    [InlineData(6, "0,1,2", 1)]
    [InlineData(7, "1,2", 2)]
    [InlineData(8, "1,2", 2)]
    [InlineData(9, "1,2", 1)]
    [InlineData(10, "1,2", 1)]
    [InlineData(11, "0", 0)]
    public void PlankToSpawn_TiersByPlankLevel(int level, string tiers, int mostOften)
    {
        Play.ToMenu();
        Play.Game.plankDifficultyLevel.Value = level;
        Random.InitState(7);
        int[] counts = new int[3];
        for (int i = 0; i < 400; i++) counts[Play.Game.plankManager.PlankToSpawn()]++;
        Assert.Equal(tiers, string.Join(",", Enumerable.Range(0, 3).Where(t => counts[t] > 0)));
        Assert.Equal(mostOften, System.Array.IndexOf(counts, counts.Max()));
    }

    [Fact]
    public void CheckDifficulty_StepsOnceACallPastEachThreshold_AndClampsEachLevel()
    {
        Play.ToMenu();
        GameManager game = Play.Game;
        game.plankMaxDifficulty.Value = 6f;
        game.furthestDistanceTravelled = 80;
        game.plankManager.CheckDifficulty();
        Assert.Equal(1f, game.difficultyLevel.Value);

        game.furthestDistanceTravelled = 81;
        // The second call at 81 does not step again: after one step both change heights move to
        // 160, which 81 no longer passes.
        game.plankManager.CheckDifficulty();
        game.plankManager.CheckDifficulty();
        Assert.Equal(2f, game.difficultyLevel.Value);
        Assert.Equal(2f, game.plankDifficultyLevel.Value);
        Assert.Equal(160, game.difficultHeightChange);
        Assert.Equal(160, game.difficultyPlankChange);

        // Even a huge height steps only one level per call, here from 2 to 3.
        game.furthestDistanceTravelled = 100000;
        game.plankManager.CheckDifficulty();
        Assert.Equal(3f, game.difficultyLevel.Value);
        // Twenty more calls reach the cap of 10 for difficultyLevel, while the plank level stops
        // at the plankMaxDifficulty of 6.
        for (int i = 0; i < 20; i++) game.plankManager.CheckDifficulty();
        Assert.Equal(10f, game.difficultyLevel.Value);
        Assert.Equal(6f, game.plankDifficultyLevel.Value);
    }

    [Fact]
    public void SpawnPlank_StacksEdgeToEdgeWithTheOffset_AtMostFourWhenAvoiding_TheFirstIsTheInitialPlank()
    {
        Play.ToMenu();
        PlankManager manager = Play.Game.plankManager;
        List<Plank> planks = manager.activePlanks;
        // Each plank sits above the last by half the last plank's height, plus half the new one's
        // height (3), plus the 20.5 offset.
        Assert.Equal(planks[1].transform.position.y + 3f + 3f + 20.5f, planks[2].transform.position.y);

        planks[2].dimensions.y = 10f;
        manager.SpawnPlank(false);
        // With planks[2] at 50 and 10 high: 50 + 5 + 3 + 20.5 = 78.5.
        Assert.Equal(50f + 5f + 3f + 20.5f, planks[3].transform.position.y);
        manager.SpawnPlank(true);
        Assert.Equal(4, planks.Count);

        manager.Restart();
        // After Restart the first spawn is the InitialPlank at the origin, even when avoiding, and
        // it is the only plank.
        manager.SpawnPlank(true);
        Assert.Equal("InitialPlank(Clone)", planks.Single().name);
        Assert.Equal(Vector3.zero, planks[0].transform.position);
    }

    /// <summary>
    /// Each row gives the seed, whether bonus targets are allowed, and whether the plank is
    /// mirrored. It then lists the targets spawned as name, a '!' when dontSpawnNext is set, and x.
    /// </summary>
    [Theory]
    [InlineData(1, true, false, "Target(Clone)@-2.625")]
    [InlineData(1, true, true, "Target(Clone)@2.625")]
    [InlineData(0, true, false, "GuideTarget(Clone)!@0.875")]
    [InlineData(4, true, false, "")]
    [InlineData(1, false, false, "")]
    public void SpawnTargets_ByRoll_OnlyWhenAllowed_FromTheOtherEndWhenMirrored(int seed, bool allowed, bool mirrored, string spawned)
    {
        Play.ToMenu();
        Plank plank = Play.Game.plankManager.activePlanks[1];
        // A y scale of -1 mirrors the plank, so the target comes from the other end: -2.625
        // becomes 2.625.
        plank.transform.localScale = new Vector3(1f, mirrored ? -1f : 1f, 1f);
        plank.AllowBonusTarget = allowed;
        Random.InitState(seed); // rolls: seed 1 gives 25, 0 gives 73 then marker 2, 4 gives 82
        plank.SpawnTargets();
        Assert.Equal(spawned, string.Join(",", plank.activeTargets.Select(t => t.name + (t.GetComponent<Target>().dontSpawnNext ? "!" : "") + "@" + t.transform.position.x)));
    }

    [Fact]
    public void TargetHit_ChainsTarget2ThenPowerThenTarget_ThenNothing_ANewChainStartsOver()
    {
        Play.ToMenu();
        Plank plank = Play.Game.plankManager.activePlanks[1];
        plank.transform.localScale = Vector3.one;
        // Four hits on a fresh plank give Target2, PowerTarget, then Target, spaced 1.75 apart
        // from -0.875. The fourth hit adds nothing.
        for (int hit = 0; hit < 4; hit++) plank.TargetHit();
        Assert.Equal("Target2(Clone)@-0.875,PowerTarget(Clone)@0.875,Target(Clone)@2.625",
            string.Join(",", plank.activeTargets.Select(t => t.name + "@" + t.transform.position.x)));

        plank.AllowBonusTarget = true;
        // A new roll spawns a Target, and its first hit starts the chain over with Target2.
        Random.InitState(1);
        plank.SpawnTargets();
        plank.TargetHit();
        Assert.Equal("Target2(Clone)", plank.activeTargets.Last().name);
    }

    [Fact]
    public void Attach_TakesThePlankOrEachTargetKind_AMissStopsFurtherAttaching()
    {
        Play.ToMenu();
        Play.Run("click Play");
        GameManager game = Play.Game;
        Woodpecker bird = game.player;
        Plank plank = game.plankManager.activePlanks[1];
        List<string> sent = Yodo1U3dSDK.Analytics;

        RunTests.FlyTo(plank.transform);
        // Landing on the bare plank parents the bird to it and sends click_board_success last.
        Assert.True(bird.Attach(true));
        Assert.Same(plank.transform, bird.transform.parent);
        Assert.Equal("click_board_success", sent.Last());

        GameObject target2 = Object.Instantiate(game.plankManager.targetPrefab2, plank.transform.position + Vector3.back * 0.3f, Quaternion.identity, plank.transform);
        RunTests.FlyTo(target2.transform);
        // A Target2 under the bird keeps the plank as parent, sends land_2 and scores 20.
        Assert.True(bird.Attach(true));
        Assert.Same(plank.transform, bird.transform.parent);
        Assert.Contains("land_2", sent);
        Assert.Equal(20, game.currentScore);

        Object.Instantiate(game.plankManager.guideTarget, plank.transform.position + Vector3.back * 0.3f, Quaternion.identity, plank.transform);
        RunTests.FlyTo(plank.transform);
        // The guide target turns on the super jump with 30 segments and records the first aim of
        // the session.
        Assert.True(bird.Attach(true));
        Assert.True(bird.superJump);
        Assert.Equal(30f, bird.segments);
        Assert.Contains("land_aim", sent);
        Assert.Contains("First_aim_session_1", sent);

        Object.Instantiate(game.plankManager.powerTarget, plank.transform.position + Vector3.back * 0.3f, Quaternion.identity, plank.transform);
        RunTests.FlyTo(plank.transform);
        // The power target teleports the bird and blocks attaching until the 5-second wait has let
        // it settle on a plank.
        Assert.True(bird.Attach(true));
        Assert.True(bird._teleporting);
        Assert.False(bird.CanAttach);
        Assert.Contains("land_magic", sent);
        Play.Run("wait 5");
        Assert.True(bird.Attached && bird.CanAttach);

        // A throw 13 units off misses: MISS! shows and CanAttach drops. After that, even a spot on
        // the last plank cannot be taken.
        RunTests.FlyTo(bird.transform.parent, 13f);
        Assert.False(bird.Attach(true));
        Assert.False(bird.CanAttach);
        Assert.Contains("Bonus=MISS!", Commands.Show());
        bird.transform.position = game.plankManager.activePlanks.Last().transform.position + Vector3.back;
        Assert.False(bird.Attach(true));
        Assert.False(bird.Attached);
    }

    [Fact]
    public void StaticString_NamesPlanksLandingsRoundsAndFirstTargetsBySession()
    {
        Assert.Equal("Generate_Plank0A", StaticString.GeneratePlanks("Plank0A"));
        // The (Clone) suffix Unity adds to instances is dropped, so both forms name the same
        // plank.
        Assert.Equal("PlanksFail_Plank0A", StaticString.PlanksFail("Plank0A(Clone)"));
        Assert.Equal("PlanksFail_Plank0A", StaticString.PlanksFail("Plank0A"));
        Assert.Equal("land_3", StaticString.GetLandKey("3"));
        Assert.Equal("land_magic", StaticString.GetLandKey(""));
        Assert.Equal("tutorial_round_4", StaticString.GetTutorialRound(4));

        Play.ToMenu();
        // playedCount 0 gives session_1 and 10 gives session_11; after that the buckets are 11_15,
        // 16_20 and 21_up. The tag cycles with i % 3.
        string[] expected = { "First_magic_session_1", "First_aim_session_11", "First_wings_session_11_15", "First_magic_session_11_15", "First_aim_session_16_20", "First_wings_session_16_20", "First_magic_session_21_up" };
        int[] played = { 0, 10, 11, 15, 16, 20, 21 };
        string[] tags = { "TargetPower", "TargetGuide", "Wings" };
        for (int i = 0; i < played.Length; i++)
        {
            SaveGameManager.prefsData.playedCount = played[i];
            Assert.Equal(expected[i], StaticString.GetFirstTargetKey(tags[i % 3]));
        }
        Assert.Null(StaticString.GetFirstTargetKey("TargetOuter"));
    }

    /// <summary>
    /// Each row gives n, then the expected bucket for each key family. Every upper bound is
    /// inclusive, so 5 is 3_5 and 6 is 6_8, and 0 gives 0 in all families.
    /// </summary>
    [Theory]
    [InlineData(0, "0", "0", "0")]
    [InlineData(1, "1_2", "1_5", "1_40")]
    [InlineData(2, "1_2", "1_5", "1_40")]
    [InlineData(3, "3_5", "1_5", "1_40")]
    [InlineData(5, "3_5", "1_5", "1_40")]
    [InlineData(6, "6_8", "6_10", "1_40")]
    [InlineData(8, "6_8", "6_10", "1_40")]
    [InlineData(9, "9_11", "6_10", "1_40")]
    [InlineData(10, "9_11", "6_10", "1_40")]
    [InlineData(11, "9_11", "11_15", "1_40")]
    [InlineData(12, "12_14", "11_15", "1_40")]
    [InlineData(14, "12_14", "11_15", "1_40")]
    [InlineData(15, "15_up", "11_15", "1_40")]
    [InlineData(16, "15_up", "16_20", "1_40")]
    [InlineData(20, "15_up", "16_20", "1_40")]
    [InlineData(21, "15_up", "21_30", "1_40")]
    [InlineData(30, "15_up", "21_30", "1_40")]
    [InlineData(31, "15_up", "31_up", "1_40")]
    [InlineData(40, "15_up", "31_up", "1_40")]
    [InlineData(41, "15_up", "31_up", "41_100")]
    [InlineData(100, "15_up", "31_up", "41_100")]
    [InlineData(101, "15_up", "31_up", "101_200")]
    [InlineData(200, "15_up", "31_up", "101_200")]
    [InlineData(201, "15_up", "31_up", "201_300")]
    [InlineData(300, "15_up", "31_up", "201_300")]
    [InlineData(301, "15_up", "31_up", "301_400")]
    [InlineData(400, "15_up", "31_up", "301_400")]
    [InlineData(401, "15_up", "31_up", "401_500")]
    [InlineData(500, "15_up", "31_up", "401_500")]
    [InlineData(501, "15_up", "31_up", "501_750")]
    [InlineData(750, "15_up", "31_up", "501_750")]
    [InlineData(751, "15_up", "31_up", "751_1000")]
    [InlineData(1000, "15_up", "31_up", "751_1000")]
    [InlineData(1001, "15_up", "31_up", "1001_up")]
    public void StaticString_BucketsCountsAndScoresWithInclusiveUpperBounds(int n, string ads, string purchase, string score)
    {
        Assert.Equal("Num_Ads_per_session_" + ads, StaticString.GetNumAdsPerSession(n));
        Assert.Equal("Ads_before_Purchase_" + purchase, StaticString.GetAdsbeforePurchase(n));
        Assert.Equal("score_" + score, StaticString.GetScoreArea(n));
        Assert.Equal("score_tutorial_average_5_rounds_" + score, StaticString.AverageTravelledScore(n));
    }
}
