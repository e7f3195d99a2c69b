/*
 * Plays whole runs and menus through the scenes: the end screen and best score, revive, restart,
 * pause, settings, the remove-ads purchase, sharing, outside buttons, ad pacing and analytics
 * keys. Play.Run feeds scripted input such as clicks, waits, pointer down/move/up, focus loss and
 * quit. Commands.Show gives a text dump of the visible panels and buttons, and Yodo1U3dSDK.Calls
 * and Analytics record what reached the SDK. Die and PlayTwoPlanks are shared with
 * EndAndMenuRuleTests. Play.Relaunch keeps the save, which is how the stored best, language, mute
 * and purchase are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6 to 15, each played through the scenes the example builds.</summary>
public class EndAndMenuTests
{
    static GameManager G { get { return Play.Game; } }

    /// <summary>A short hop with no peck: the bird falls and the run ends (2 s of end effect).</summary>
    internal static void Die()
    {
        // A 150-pixel pull straight up and a release launch the bird without a peck.
        Play.Run("down 540 900", "move 540 750", "up");
        // Frames are stepped until EndGame, capped at 3000 so a run that never ends cannot hang
        // the test.
        for (int f = 0; f < 3000 && G.gameState != GameManager.GameState.EndGame; f++) Engine.Frame();
    }

    /// <summary>Play, then two planks up: the bird sits at 47, and a hop from there ends at 51.</summary>
    internal static void PlayTwoPlanks()
    {
        Play.Run("click Play");
        for (int i = 0; i < 2; i++)
        {
            // Each Climb must land, and the 1-second wait lets the bird settle before the next
            // one.
            Assert.True(Play.Climb());
            Play.Run("wait 1");
        }
    }

    [Fact]
    public void EndOfRun_ShowsHeightAndMessage_SavesBest_SendsBestOnHome()
    {
        Play.ToMenu();
        PlayTwoPlanks();
        Die();
        int height = G.furthestDistanceTravelled;
        // The first finished run is a record, hence NEW RECORD!. The new best goes to the
        // leaderboard only when Home is clicked.
        Assert.Contains("buttons=[Home, Restart, Share]", Commands.Show());
        Assert.Contains("EndHeight=" + height + " | EndMessage=NEW RECORD!", Commands.Show());
        Assert.Contains("death_screen", Yodo1U3dSDK.Analytics);
        Play.Run("click Home", "wait 1");
        Assert.Contains("updateScore YOUR_LEADERBOARD_ID " + height, Yodo1U3dSDK.Calls);

        Play.Relaunch();
        Play.Run("wait 5", "click Play");
        // The best survives Relaunch through the save. Dying again below it shows NOT BAD!, and
        // with currentScore set to 11 the same death shows GREAT CLIMB!.
        Assert.Equal(height, G.highScore);
        Die();
        Assert.Contains("EndMessage=NOT BAD!", Commands.Show());
        Play.Run("click Restart");
        G.currentScore = 11;
        Die();
        Assert.Contains("EndMessage=GREAT CLIMB!", Commands.Show());
        Play.Run("click Home", "wait 1");
        Assert.DoesNotContain(Yodo1U3dSDK.Calls, c => c.StartsWith("updateScore"));
    }

    [Fact]
    public void Revive_WithReadyVideo_CountsDown_PutsBirdBackOnItsPlank_Once()
    {
        Play.Start();
        Yodo1U3dSDK.RemoteParams["m_videoPlay"] = "true";
        Yodo1U3dSDK.VideoReady = true;
        Play.Run("click Agree", "wait 5");
        PlayTwoPlanks();
        // The plank is kept so the test can check that the revive returns the bird to the very
        // plank it left.
        Transform plank = G.player.transform.parent;
        Die();
        Play.Run("wait 1");
        Assert.Contains("buttons=[Revive, TimerObj]", Commands.Show());
        Assert.Contains("Timer=4", Commands.Show());

        Play.Run("click Revive", "wait 1");
        Assert.Equal(GameManager.GameState.Game, G.gameState);
        Assert.True(G.player.Attached);
        Assert.Same(plank, G.player.transform.parent);

        // The revive is offered once per run, so the second death goes straight to the buttons.
        Die();
        Assert.Contains("buttons=[Home, Restart, Share]", Commands.Show());
        Assert.Contains("showVideoAd", Yodo1U3dSDK.Calls);

        // A video watched to the end (finish, then close) answers once, with success.
        List<bool> answers = new List<bool>();
        Play.Run("wait 0.1");
        Yodo1SDKManager.Instance.ShowRewardVideo((success, message) => answers.Add(success));
        Play.Run("wait 0.1");
        Assert.Equal(new[] { true }, answers);
    }

    [Fact]
    public void Restart_StartsAtZeroOnRebuiltPlanks_PauseRestartInTheFallToo_HomeReloadsMenu()
    {
        Play.ToMenu();
        PlayTwoPlanks();
        Die();
        // Restart rebuilds the planks. After 3 s the bird sits on a fresh InitialPlank, three
        // planks are active and the height is back at 0.
        Play.Run("click Restart", "wait 3");
        Assert.Equal(GameManager.GameState.Game, G.gameState);
        Assert.Equal(0, G.furthestDistanceTravelled);
        Assert.True(G.player.Attached);
        Assert.Equal("InitialPlank(Clone)", G.player.transform.parent.name);
        Assert.Equal(3, G.plankManager.activePlanks.Count);

        Play.Run("down 540 900", "move 540 750", "up");
        // Frames run until the end effect appears, so the pause comes during the fall.
        // PauseRestart must still give a playing run that shows only the Pause button.
        for (int f = 0; f < 900 && !G.endEffect.activeSelf; f++) Engine.Frame();
        Play.Run("click Pause", "click PauseRestart", "wait 3");
        Assert.Equal(GameManager.GameState.Game, G.gameState);
        Assert.Contains("buttons=[Pause]", Commands.Show());
        Play.Run("click Pause", "click PauseHome", "wait 1");
        Assert.Equal(GameManager.GameState.Menu, G.gameState);
        Assert.Contains("panels=[Version, MainMenu]", Commands.Show());
    }

    [Fact]
    public void Pause_FreezesTheRun_ResumeGoesOn_FocusLossPauses()
    {
        Play.ToMenu();
        // A 450-pixel pull launches a long hop, and the pause lands one second into it while the
        // bird is still moving.
        Play.Run("click Play", "down 540 900", "move 540 450", "up", "wait 1", "click Pause");
        Vector3 at = G.player.transform.position;
        Play.Run("wait 1");
        Assert.Equal(at, G.player.transform.position);
        Assert.Contains("PauseScreen] buttons=[Resume, PauseRestart, PauseHome]", Commands.Show());

        Play.Run("click Resume", "wait 0.2");
        Assert.NotEqual(at, G.player.transform.position);
        // Losing focus pauses the game on its own and stops time with timeScale 0.
        Play.Run("focus off");
        Assert.True(G.isPaused);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Settings_MuteSetsMixer_LanguageSwitchesTexts_BothKeptInTheSave()
    {
        Play.ToMenu();
        Play.Run("click OpenSettings", "click Mute");
        Assert.Equal(-80f, Scenes.mixer.values["Master"]);
        Play.Run("click Mute");
        Assert.Equal(0f, Scenes.mixer.values["Master"]);
        Assert.False(G.guiSettings.taptic.gameObject.activeSelf);
        // While the remove-ads button still shows, it sits at x = 190. After a purchase the row
        // shrinks to two buttons.
        Assert.Equal(new Vector3(190, 670, 0), G.guiSettings.btn_removeAD.transform.localPosition);

        // Chinese is clicked twice to show that a second click keeps it chosen.
        Play.Run("click Mute", "click LanguageButton", "click Chinese", "click Chinese");
        Assert.Contains("LanguageTitle=语言", Commands.Show());
        Assert.Contains("Chinese:on", Commands.Show());
        Play.Run("click CloseLanguage");
        Assert.Contains("SettingsTitle=设置", Commands.Show());
        Play.Run("click CloseSettings");
        Assert.Contains("panels=[Version, MainMenu]", Commands.Show());
        Assert.Contains("Title=啄上去", Commands.Show());

        // Quit saves, and after Relaunch the Chinese texts and the muted mixer come back from the
        // save.
        Play.Run("quit");
        Play.Relaunch();
        Play.Run("wait 5");
        Assert.Contains("Title=啄上去", Commands.Show());
        Assert.Equal(-80f, Scenes.mixer.values["Master"]);
    }

    [Fact]
    public void RemoveAds_UnpaidPopsFailureAndOkRestoresBar_PaidRemovesButtonAndIsSaved()
    {
        Play.ToMenu();
        Play.Run("click OpenSettings", "click RemoveAds");
        // Without a paid purchase the failure popup replaces the settings bar, leaving only close
        // and OK. OK brings the full bar back.
        Assert.Contains("panels=[Version, Settings, MessagePop] buttons=[CloseSettings, MessageOk]", Commands.Show());
        Assert.Contains("MessageText=PURCHASE FAILED", Commands.Show());
        Play.Run("click MessageOk");
        Assert.Contains("buttons=[Mute:off, LanguageButton, RemoveAds, Rate, CloseSettings]", Commands.Show());

        // A paid purchase removes the button at once and is still set after Relaunch.
        Yodo1U3dSDK.PurchasePaid = true;
        Play.Run("click RemoveAds");
        Assert.Contains("buttons=[Mute:off, LanguageButton, Rate, CloseSettings]", Commands.Show());
        Play.Relaunch();
        Play.Run("wait 5");
        Assert.True(SaveGameManager.prefsData.BoughtRemoveAdIAP);
    }

    [Fact]
    public void Share_WritesThePngCropAndTheStandInAnswers_FailureShowsShareFail()
    {
        Play.ToMenu();
        Play.Run("click Play");
        Die();
        string png = Path.Combine(Play.DataPath, "ShareImage.png");
        Screen.height = 960; // reference 1920: crop of the 600 x 800 frame at half scale
        try
        {
            Play.Run("click Share");
        }
        finally
        {
            // The height is restored in finally so a failed share cannot leave later tests at the
            // wrong height.
            Screen.height = 1920;
        }
        byte[] b = File.ReadAllBytes(png);
        // A PNG stores width and height as big-endian 32-bit values at bytes 16 and 20 of its IHDR
        // chunk. The low two bytes are enough for sizes below 65536.
        Assert.Equal(300, b[18] << 8 | b[19]);
        Assert.Equal(400, b[22] << 8 | b[23]);
        Assert.Contains("Share GOOGLE " + png, Yodo1U3dSDK.Calls);
        Assert.False(G.shareObj.activeSelf);
        Assert.False(G.MessagePop.activeSelf);

        Play.Run("click Share");
        // The private static shareDelegate kept by Yodo1U3dSDK is read by reflection and called
        // with false, as a failed share would answer.
        var answer = (Action<bool, Yodo1U3dConstants.Yodo1SNSType>)typeof(Yodo1U3dSDK)
            .GetField("shareDelegate", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        answer(false, Yodo1U3dConstants.Yodo1SNSType.GOOGLE);
        Assert.Contains("buttons=[MessageOk]", Commands.Show());
        Assert.Contains("MessageText=SHARE FAILED", Commands.Show());
        Play.Run("click MessageOk");
        Assert.Contains("buttons=[Home, Restart, Share]", Commands.Show());
    }

    [Fact]
    public void Buttons_ReachLeaderboardKTPlayAndReview_RatingPopupHandlesNowLaterNever()
    {
        Play.ToMenu();
        Play.Run("click Leaderboard", "click KTPlay", "click OpenSettings", "click Rate", "click CloseSettings");
        Assert.Contains("leaderboardsOpen", Yodo1U3dSDK.Calls);
        Assert.Contains("KTPlay.Show", Yodo1U3dSDK.Calls);
        Assert.Contains("openReviewPage https://play.google.com/store/apps/details?id=com.example.woodpecker", Yodo1U3dSDK.Calls);

        Yodo1U3dSDK.Calls.Clear();
        // Each entry gives the button, the analytics key it must send last, and the isComment
        // value it must leave. Now and Never store 1; Later stores 0.
        foreach (var answer in new[] { Tuple.Create("RateNow", "click_rate_banner_now", 1), Tuple.Create("RateLater", "click_rate_banner_later", 0), Tuple.Create("RateNever", "click_rate_banner_never", 1) })
        {
            // The popup and the hidden menu bar are set by hand before each answer, since every
            // answer closes one and restores the other.
            G.GooglePop.SetActive(true);
            G.guiMainMenu.bottomBar.SetActive(false);
            Play.Run("click " + answer.Item1);
            Assert.Equal(answer.Item2, Yodo1U3dSDK.Analytics[Yodo1U3dSDK.Analytics.Count - 1]);
            Assert.Equal(answer.Item3, SaveGameManager.prefsData.isComment);
            Assert.False(G.GooglePop.activeSelf);
            Assert.True(G.guiMainMenu.bottomBar.activeSelf);
        }
        // Calls was cleared before the loop, so a single review page means only RateNow opens it.
        Assert.Single(Yodo1U3dSDK.Calls, c => c.StartsWith("openReviewPage"));
    }

    [Fact]
    public void Ads_ShownWhenTimeAndGamesAllow_PacedAfterShowing_NoneAfterPurchase()
    {
        Play.Start();
        Yodo1U3dSDK.RemoteParams["m_interstitialAd"] = "true";
        Yodo1U3dSDK.RemoteParams["m_bannerPlay"] = "true";
        // ShowADTime takes the remote m_adTimeSpan of 2. The first restart after launch shows no
        // ad.
        Yodo1U3dSDK.RemoteParams["m_adTimeSpan"] = "2";
        Yodo1U3dSDK.RemoteParams["m_adGameCount"] = "1";
        Yodo1U3dSDK.RemoteParams["m_interstitialAdTimeSpan"] = "1";
        Yodo1U3dSDK.InterstitialReady = true;
        Play.Run("click Agree", "wait 5", "click Play", "click Pause", "click PauseRestart");
        Assert.Equal(2, SaveGameManager.prefsData.ShowADTime);
        Assert.Empty(Yodo1U3dSDK.Calls.FindAll(c => c == "showInterstitialAd" || c == "showBannerAd"));

        // The next restart brings one interstitial and one banner. Once 1.5 s have passed the
        // 1-second m_interstitialAdTimeSpan, a pause alone brings a second interstitial.
        Play.Run("click Pause", "click Resume", "click Pause", "click PauseRestart");
        Assert.Single(Yodo1U3dSDK.Calls, c => c == "showInterstitialAd");
        Assert.Single(Yodo1U3dSDK.Calls, c => c == "showBannerAd");

        Play.Run("wait 1.5", "click Pause");
        Assert.Equal(2, Yodo1U3dSDK.Calls.FindAll(c => c == "showInterstitialAd").Count);
        Play.Run("click PauseHome", "wait 1.5", "click OpenSettings");
        // After a paid purchase IsTimes is set and the banner is hidden. No further interstitial
        // or banner is shown on the next restart.
        Yodo1U3dSDK.PurchasePaid = true;
        Play.Run("click RemoveAds", "click CloseSettings", "click Play", "click Pause", "click PauseRestart");
        Assert.True(Yodo1SDKManager.Instance.IsTimes);
        Assert.Equal(2, Yodo1U3dSDK.Calls.FindAll(c => c == "showInterstitialAd").Count);
        Assert.Contains("hideBanner", Yodo1U3dSDK.Calls);
        Assert.Single(Yodo1U3dSDK.Calls, c => c == "showBannerAd");
    }

    [Fact]
    public void Analytics_KeysOfASessionReachTheStandIn()
    {
        Play.ToMenu();
        // One session touches each feature once, and every listed key must reach Analytics at
        // least once, in any order.
        Play.Run("click Leaderboard", "click KTPlay", "click OpenSettings", "click Mute", "click RemoveAds", "click MessageOk", "click CloseSettings");
        Play.Run("click Play", "click Pause", "click Resume");
        Die();
        Play.Run("click Home", "wait 1");
        foreach (string key in new[] { "enter_game", "Num_Ads_per_session_0", "Generate_Plank0A", "click_leaderboard", "click_kt", "click_settings", "click_music",
            "click_iap_removead", "tutorial_clicktoplay", "click_pause", "click_continue", "tutorial_drag_character", "tutorial_release_character",
            "drop_out", "death_screen", "score_1_40", "click_restart" })
        {
            Assert.Contains(key, Yodo1U3dSDK.Analytics);
        }
    }
}
