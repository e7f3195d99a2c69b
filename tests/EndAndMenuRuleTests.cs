/*
 * Checks the end-of-run rules: when the revive is offered, how its countdown and the restart
 * button act, the ad pacing checks of Yodo1SDKManager, and the purchase callback. Each test opens
 * a fresh session, sets the Yodo1U3dSDK switches, then drives frames with Play.Run and reads
 * GameManager and GUIEndSplash state. The switches must be set before "click Agree", because that
 * is when the SDK manager reads them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the end of a run, the purchase and the ads rest on.</summary>
public class EndAndMenuRuleTests
{
    /// <summary>
    /// These read Play.Game on every use, so after each Play.Start they follow the new session.
    /// </summary>
    static GameManager G { get { return Play.Game; } }
    static GUIEndSplash End { get { return Play.Game.guiEndSplash; } }
    static Yodo1SDKManager Sdk { get { return Yodo1SDKManager.Instance; } }

    /// <summary>A run under way; the video switch is read when Agree makes the SDK manager.</summary>
    static void Run(bool videoSwitch, bool videoReady)
    {
        Play.Start();
        if (videoSwitch) Yodo1U3dSDK.RemoteParams["m_videoPlay"] = "true";
        Yodo1U3dSDK.VideoReady = videoReady;
        Play.Run("click Agree", "wait 5", "click Play");
    }

    /// <summary>Ends the run at height; returns whether the revive is offered.</summary>
    static bool EndAt(int height)
    {
        // Setting the height directly skips climbing, and SetState builds the end screen at once,
        // so the button can be read without stepping a frame.
        G.furthestDistanceTravelled = height;
        G.SetState(GameManager.GameState.EndGame);
        return End.reviveButton.activeSelf;
    }

    [Fact]
    public void EndGame_OffersReviveFromFifty_WithVideoSwitchAndReadyVideo_ElseButtons()
    {
        // 50 is the lowest height that gets an offer. At 50 the revive and its timer show and the
        // restart button waits; at 49 the restart button shows at once.
        Run(true, true);
        Assert.True(EndAt(50));
        Assert.True(End.timerObj.activeSelf);
        Assert.False(End.restartButton.activeSelf);
        Assert.Contains("show_revive", Yodo1U3dSDK.Analytics);

        Run(true, true);
        Assert.False(EndAt(49));
        Assert.False(G.CanRevive);
        Assert.True(End.restartButton.activeSelf);

        // Either missing condition removes the offer even at 60: here the video is not ready, and
        // below the switch is off.
        Run(true, false);
        Assert.False(EndAt(60));

        Run(false, true);
        Assert.False(EndAt(60));
    }

    [Fact]
    public void EndGame_DebugInfiniteRevive_OffersBelowFiftyAfterEveryRevive()
    {
        Play.Start();
        Yodo1U3dSDK.RemoteParams["m_videoPlay"] = "true";
        Yodo1U3dSDK.VideoReady = true;
        // The debug panel's InfiniteRevive toggle is set before Play, so a bird that dies low is
        // offered a revive each time.
        Play.Run("click Agree", "wait 5", "click Debug", "click InfiniteRevive(Clone)", "click CloseDebug", "click Play");
        for (int life = 0; life < 3; life++)
        {
            EndAndMenuTests.Die();
            Assert.True(End.reviveButton.activeSelf);
            Play.Run("click Revive", "wait 1");
            Assert.True(G.player.Attached);
        }
    }

    [Fact]
    public void EndGame_RepeatedWhileTheBirdStaysFallen_RunsOnce()
    {
        // Die stops at the first frame in EndGame. The 3-second wait keeps the bird fallen, and a
        // single death_screen key shows the end screen was not entered again.
        Play.ToMenu();
        Play.Run("click Play");
        EndAndMenuTests.Die();
        Play.Run("wait 3");
        Assert.Single(Yodo1U3dSDK.Analytics, k => k == "death_screen");
    }

    [Fact]
    public void EndCountdown_DrainsFiveSeconds_ThenSwapsTheOfferForTheButtons()
    {
        Run(true, true);
        EndAt(60);
        Play.Run("wait 2");
        // After 2 of 5 seconds the text reads 3, and the fill is the remaining share, 3 / 5 = 0.6,
        // with a band for frame steps.
        Assert.Equal("3", End.timerText.text);
        Assert.InRange(End.timerImage.fillAmount, 0.55f, 0.65f);
        Play.Run("wait 3.1");
        Assert.False(End.reviveButton.activeSelf);
        Assert.False(End.timerObj.activeSelf);
        Assert.True(End.restartButton.activeSelf);
    }

    [Fact]
    public void RestartButton_SpeedsTheCountdownWhileReviveIsOffered_ElseRestartsAtZero()
    {
        Run(true, true);
        EndAt(60);
        // Clicking the timer while the offer shows sets the countdown speed to 2.5. The 5 seconds
        // then drain in 2, so by 2.1 s the buttons show and the state is still EndGame.
        Play.Run("click TimerObj");
        Assert.Equal(2.5f, G.countdownSpeed);
        Play.Run("wait 2.1");
        Assert.Equal(GameManager.GameState.EndGame, G.gameState);
        Assert.True(End.restartButton.activeSelf);

        Run(true, true);
        EndAt(40);
        G.RestartButton();
        Play.Run("wait 0.1");
        Assert.Equal(GameManager.GameState.Game, G.gameState);
        Assert.Equal(0, G.furthestDistanceTravelled);
    }

    [Fact]
    public void AdRules_TimeSpanAndGameCount_SevenDaysAndPacingForTheLaunchAd()
    {
        Play.ToMenu();
        PrefsData prefs = SaveGameManager.prefsData;
        prefs.ShowADTime = 180;
        prefs.playedCount = 3;
        // With a gap of 180 and 3 games IsShowAD passes. The launch ad also needs the registration
        // time to be at least seven days old.
        Assert.True(Sdk.IsShowAD());
        Assert.False(Sdk.isShowMainAD());
        prefs.yodo1RegistrationTime = DateTime.UtcNow.AddDays(-7).Ticks.ToString();
        Assert.True(Sdk.isShowMainAD());

        Yodo1U3dSDK.InterstitialReady = true;
        Sdk.ShowAD();
        Play.Run("wait 0.1");
        Assert.False(Sdk.isShowMainAD());
        // Dropping either value by one, to 2 games or 179, fails, so the boundaries sit at 3 and
        // 180.
        prefs.playedCount = 2;
        Assert.False(Sdk.IsShowAD());
        prefs.playedCount = 3;
        prefs.ShowADTime = 179;
        Assert.False(Sdk.IsShowAD());
    }

    [Fact]
    public void PurchaseDelegate_UnpaidPopsFailure_PaidRecordsSavesAndRelaysOutTheBar()
    {
        Play.ToMenu();
        Play.Run("click OpenSettings");
        G.PurchaseDelegate(false);
        Assert.Equal("PURCHASE FAILED", G.MessagePopTxt.GetComponent<Text>().text);
        Assert.False(G.guiSettings.BottonBar.activeSelf);
        Assert.False(G.Spinning.activeSelf);

        Play.Run("click MessageOk");
        Yodo1U3dSDK.Calls.Clear();
        // 7 earlier ads fall in the 6_10 bucket of StaticString.GetAdsbeforePurchase.
        SaveGameManager.prefsData.AdsBeforePurchaseCounts = 7;
        G.PurchaseDelegate(true);
        Assert.True(SaveGameManager.prefsData.BoughtRemoveAdIAP);
        Assert.Contains("Ads_before_Purchase_6_10", Yodo1U3dSDK.Analytics);
        Assert.Contains("purchase_iap", Yodo1U3dSDK.Analytics);
        Assert.Contains("saveToCloud Jumpy", Yodo1U3dSDK.Calls);
        Assert.False(G.guiSettings.btn_removeAD.gameObject.activeSelf);
        // With the remove-ads button gone, audio and language move to x = -120 and 120 on the same
        // row.
        Assert.Equal(new Vector3(-120, 670, 0), G.guiSettings.audio.transform.localPosition);
        Assert.Equal(new Vector3(120, 670, 0), G.guiSettings.btn_language.transform.localPosition);
    }
}
