/*
 * Checks saving, the cloud merge, the debug panel, scenery timing and SDK wrapper calls, all
 * through played scenes. SavedPrefs reads the save file straight from disk, so asserts see what
 * was written. Prefs shows the in-memory SaveGameManager.prefsData instead, and the two can differ
 * until the next save. Tests write to Prefs and to the SDK stub's Calls and RemoteParams directly,
 * so each one begins with Play.Start or Play.ToMenu.
 */
using System;
using System.Collections;
using System.IO;
using KTPlaySDKJson;
using UnityEngine;
using Xunit;

public class SaveAndExtrasTests
{
    /// <summary>
    /// A property, not a cached field, so it follows whatever SaveGameManager.prefsData holds now.
    /// </summary>
    static PrefsData Prefs { get { return SaveGameManager.prefsData; } }

    static Hashtable SavedPrefs()
    {
        // The file holds AES-encrypted bytes, so it is decrypted before the JSON decode. Only the
        // prefsData sub-table is returned.
        byte[] file = File.ReadAllBytes(Path.Combine(Play.DataPath, "savedata.json"));
        return ((Hashtable)KTJSON.jsonDecode(AES.AESDecrypt(file))).GetHashtable("prefsData");
    }

    [Fact]
    public void SaveIsWrittenOnDeathPauseAndQuit_LoadedAtLaunch_MergedWithTheCloudOnline_ResetByDeleteDataAndNewVersion()
    {
        Play.ToMenu();
        // The audio setting changed here is local. The merge further down keeps it over the cloud
        // copy's value.
        Play.Run("click OpenSettings", "click Mute", "click CloseSettings", "click Play");
        // Launch, peck after 1.3 s, then 9 s for the run to end. The death writes the best to the
        // file and pushes the save to the cloud.
        Play.Run("down 540 900", "move 540 450", "up", "wait 1.3", "down 540 900", "up", "wait 9");
        int best = Play.Game.highScore;
        Assert.True(best > 0);
        Assert.Equal(best, SavedPrefs().GetInt("highScore"));
        Assert.Contains("saveToCloud Jumpy", Yodo1U3dSDK.Calls);

        // Another device's copy in the cloud, a better best and the purchase; the next start is online.
        SaveGame other = new SaveGame { prefsData = new PrefsData { highScore = best + 100, BoughtRemoveAdIAP = true } };
        // Stored in the same form as the real save: AES over JSON, then Base64.
        Yodo1U3diCloud.saveToCloud("Jumpy", Convert.ToBase64String(AES.AESEncrypt(KTJSON.jsonEncode(other.ToHashtable()))));
        Scenes.Start(Play.DataPath, 1);
        // Set after the scene starts but before any frame runs, so the startup load sees a network
        // and asks the cloud.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Run(1f);
        Assert.Contains("loadToCloud Jumpy", Yodo1U3dSDK.Calls);
        // The merge takes the cloud's larger best and its purchase.
        Assert.Equal(best + 100, Play.Game.highScore);
        Assert.True(Prefs.BoughtRemoveAdIAP);
        Assert.True(Prefs.audio);
        // Picks Chinese and quits; the quit writes the save.
        Play.Run("click OpenSettings", "click LanguageButton", "click Chinese", "quit");

        Play.Relaunch();
        // DeleteData resets the best in play only; the file still holds the merged save.
        Play.Run("click Debug", "click DeleteData", "click CloseDebug", "wait 0.1");
        Assert.Equal(0, Play.Game.highScore);

        Play.Relaunch();
        // The relaunch reads the file again, bringing back the merged best and the Chinese title.
        Assert.Equal(best + 100, Play.Game.highScore);
        Assert.Contains("Title=啄上去", Commands.Show());
        // Offline, a failed sign-in finds no cloud copy to merge, so the language just chosen stays.
        Play.Run("click OpenSettings", "click LanguageButton", "click English", "click CloseLanguage", "click CloseSettings", "click Leaderboard", "wait 0.1");
        Assert.Contains("Title=PECK UP", Commands.Show());
        // A save from an older version loses its best at the next start.
        Prefs.version = "0.9";
        // Pausing writes the save with version 0.9. The next launch clears the best but keeps the
        // purchase.
        Play.Run("pause on");
        Play.Relaunch();
        Assert.Equal(0, Play.Game.highScore);
        Assert.True(Prefs.BoughtRemoveAdIAP);
    }

    [Fact]
    public void DebugMenu_TogglesAndEditorsChangeTheGame_RefusesBadNumbers_AndDeleteArchiveResetsTheSave()
    {
        Play.ToMenu();
        // Set in memory only, so the debug snapshot shows best=60 without any save.
        Prefs.highScore = 60;
        Play.Run("pause on", "click Debug");
        // Pausing sets timeScale to 0 while the debug menu is open. After CloseDebug the snapshot
        // shows 1.
        Assert.StartsWith("scene=Main state=Menu height=0 best=60 timeScale=0", Commands.Show());
        Assert.Contains("panels=[Version, DebugMenu]", Commands.Show());
        Assert.Contains("SliderLabel=Min Drag Distance: 40", Commands.Show());

        // "fast" is not a number and is refused, so the camera speed stays 4.5.
        Play.Run("click InfiniteRevive(Clone)", "click FPSToggle", "click AdTestToggle", "click OldJumpToggle", "click AutoScrollToggle",
            "type CameraSpeedField 4.5", "type CameraSpeedField fast", "type PlankSpeedMax 2", "type BranchMaxMax 0.9",
            "click ShowTreesToggle", "type Slider (Min Drag Distance) 100");
        Assert.True(Yodo1SDKManager.Instance.IsDebugModel);
        Assert.True(Prefs.fps);
        Assert.True(Play.Game.adTest.activeSelf);
        // OldJumpToggle gives a default velocity of 0.05 and a white guide. Toggling it back gives
        // 0.06 and a blue guide.
        Assert.Equal(0.05f, Scenes.defaultVelocity.Value);
        Assert.Equal(Color.white, Play.Game.trajectoryRenderer.material.color);
        Assert.True(Play.Game.player.autoScroll);
        Assert.Equal(4.5f, Scenes.cameraFollowSpeed.Value);
        Assert.Equal(2f, Scenes.plankSpeed.MaxValue);
        Assert.Equal(0.9f, Scenes.branchChance.MaxRangeValue.MaxValue);
        Assert.False(Scenes.showTreeGraphics.Value);
        Assert.Equal(100f, Scenes.minDragDistance.Value);
        Assert.Contains("SliderLabel=Min Drag Distance: 100", Commands.Show());

        // With the maximum at 300, typing 400 into the minimum slider leaves it at 300.
        Scenes.maxDragDistance.Value = 300f;
        Play.Run("wait 0", "type Slider (Min Drag Distance) 400", "click OldJumpToggle", "click CloseDebug");
        Assert.Equal(300f, Scenes.minDragDistance.Value);
        Assert.Equal(0.06f, Scenes.defaultVelocity.Value);
        Assert.Equal(Color.blue, Play.Game.trajectoryRenderer.material.color);
        Assert.StartsWith("scene=Main state=Menu height=0 best=60 timeScale=1", Commands.Show());
        Assert.Contains("MainMenu", Commands.Show());

        // DeleteArchive clears the best both in play and in the file.
        Play.Run("click Debug", "click DeleteArchive(Clone)", "wait 0.1");
        Assert.Equal(0, Play.Game.highScore);
        Assert.Equal(0, SavedPrefs().GetInt("highScore"));
    }

    [Fact]
    public void SwitchBgAndSwitchPlayer_CycleTheirCollections_AndTheChoiceComesBackOnTheNextMenu()
    {
        Play.ToMenu();
        // Two SwitchBG and three SwitchPlayer clicks leave the saved indexes at 0 and 1. The red
        // woodpecker is spawned at once.
        Play.Run("click Debug", "click SwitchBG", "click SwitchBG", "click SwitchPlayer", "click SwitchPlayer", "click SwitchPlayer", "click CloseDebug");
        Assert.Equal(0, Prefs.Background);
        Assert.Equal(1, Prefs.Player);
        Assert.Equal("Woodpecker Red(Clone)", Play.Game.player.name);

        // Quitting saves the choice. The relaunch spawns the red woodpecker and the day
        // background, and no night background.
        Play.Run("quit");
        Play.Relaunch();
        Assert.Equal("Woodpecker Red(Clone)", Play.Game.player.name);
        Assert.NotNull(GameObject.Find("Background Day(Clone)"));
        Assert.Null(GameObject.Find("Background Night(Clone)"));
    }

    [Fact]
    public void Scenery_MovesSpawnsAndRetiresAsItsCodeSays()
    {
        Play.ToMenu();
        // Scenery objects are found by name in the menu scene.
        Transform cloud = GameObject.Find("Cloud1").transform, hoop = GameObject.Find("Hoop").transform;
        Transform balloon = GameObject.Find("HotairBaloon").transform, spin = GameObject.Find("TeleportSpin").transform;
        Vector3 cloudAt = cloud.position, hoopAt = hoop.position, balloonAt = balloon.position;
        float angle = spin.eulerAngles.z;
        Play.Run("wait 1");
        // In one second the cloud moves 15 units left, the hoop moves but stays within ±3, the
        // balloon moves, and the spinner turns 90°. Mathf.Repeat maps the angle change into 0–360,
        // so wrapping past 360 still gives 90.
        Assert.Equal(cloudAt.x - 15f, cloud.position.x, 1);
        Assert.NotEqual(hoopAt.x, hoop.position.x);
        Assert.InRange(hoop.position.x, -3f, 3f);
        Assert.NotEqual(balloonAt, balloon.position);
        Assert.Equal(90f, Mathf.Repeat(spin.eulerAngles.z - angle, 360f), 1);

        // Past 400 the next 10 s spawn takes a bird and a low object from their pools.
        Play.Game.furthestDistanceTravelled = 500;
        Play.Run("wait 10");
        Play.Game.furthestDistanceTravelled = 0;
        Transform bird = GameObject.Find("Bird0").transform, hill = GameObject.Find("Hill0").transform;
        // The spawned bird sits at z -12; the low object lies at a depth from 100 to 299.
        Assert.Equal(-12f, bird.position.z);
        Assert.InRange(hill.position.z, 100f, 299f);
        float birdX = bird.position.x, hillX = hill.position.x;
        Play.Run("wait 1");
        // The bird moves 10 to 19 units per second. The hill moves toward x 0, opposite the sign
        // of its side.
        Assert.InRange(Math.Abs(bird.position.x - birdX), 9.9f, 19.1f);
        Assert.Equal(-Math.Sign(hillX), Math.Sign(hill.position.x - hillX));
        // After 33 more seconds both pooled objects are inactive again, and the balloon is
        // destroyed, which only Unity's == shows.
        Play.Run("wait 33");
        Assert.Null(GameObject.Find("Bird0"));
        Assert.Null(GameObject.Find("Hill0"));
        Assert.True(balloon == null);
        // Enabling the pooled bird sets its facing from its side, so the scale sign matches the
        // sign of x. -30 is used twice to check that a second enable on the same side keeps it.
        foreach (float x in new[] { -30f, -30f, 30f })
        {
            bird.position = new Vector3(x, 0f, -12f);
            bird.gameObject.SetActive(true);
            Assert.Equal(Math.Sign(x), Math.Sign(bird.localScale.x));
            bird.gameObject.SetActive(false);
        }

        // Turning FPS off destroys the counter object.
        Play.Run("click Debug", "click FPSToggle", "click CloseDebug");
        Assert.True(Play.Game.fpsCounter == null);
        Assert.Null(GameObject.Find("HighScore"));
        // With a best of 100, the run opens with 100 in the score text, no tutorial, and the
        // best-height marker at y 100.
        Prefs.highScore = 100;
        Play.Run("click Play");
        Assert.Equal("100", GameObject.Find("PlayerScore").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Null(GameObject.Find("BasicTutorial"));
        Assert.Equal(100f, Play.Game.bestHeightGraphic.transform.position.y);
        // The marker follows the camera anchor to x 5 within 0.6 s. The peck flash is gone by
        // then, and Tempt shows briefly about 5 s in.
        Play.Game.camAnchor.transform.position = new Vector3(5f, 0f, -0.1f);
        Assert.NotNull(GameObject.Find("PeckFlash(Clone)"));
        Play.Run("wait 0.6");
        Assert.Equal(5f, Play.Game.bestHeightGraphic.transform.position.x, 2);
        Assert.Null(GameObject.Find("PeckFlash(Clone)"));
        Play.Run("wait 4.5");
        Assert.NotNull(GameObject.Find("Tempt(Clone)"));
        Play.Run("wait 0.5");
        Assert.Null(GameObject.Find("Tempt(Clone)"));
    }

    /// <summary>
    /// Does nothing; only its method name appears in the call log.
    /// </summary>
    static void OnSteps(string result)
    {
    }

    [Fact]
    public void LibraryCalls_ReachTheSdk_TestPanelButtonsWork_AndSoundsPlay()
    {
        Play.Start();
        // Turns on the interstitial switch before Agree so startup reads it.
        Yodo1U3dSDK.RemoteParams["m_interstitialAd"] = "true";
        Play.Run("click Agree", "wait 5", "click Debug", "click AdTestToggle", "click CloseDebug");
        // Both ads report ready. Clearing the log leaves only the test buttons' calls, and
        // TestShare adds none.
        Yodo1U3dSDK.VideoReady = Yodo1U3dSDK.InterstitialReady = true;
        Yodo1U3dSDK.Calls.Clear();
        Play.Run("click TestVideo", "click TestKT", "click TestAD", "click TestShare");
        Assert.Equal(new[] { "showVideoAd", "KTPlay.Show", "showInterstitialAd" }, Yodo1U3dSDK.Calls);

        Yodo1U3dSDK.Calls.Clear();
        // Each wrapper call adds one log entry. getAchievementSteps with a null owner adds none;
        // the other one logs the owner's name and the callback.
        Yodo1U3dAdvert.ShowBanner();
        Yodo1U3dAdvert.HideBanner();
        Yodo1U3dAdvert.ShowNativeAd(1, 2, 3, 4);
        Yodo1U3dAdvert.HideNative();
        Yodo1U3dAdvert.showIapInterstitialAd();
        Yodo1U3dAchievement.achievementsOpen();
        Yodo1U3dAchievement.achievementsUnlock("first");
        Yodo1U3dAchievement.achievementsUnlock("steps", 3);
        Yodo1U3dAchievement.getAchievementSteps(null, OnSteps);
        Yodo1U3dAchievement.getAchievementSteps(Play.Game, OnSteps);
        Yodo1U3dLeaderboard.leaderboardsOpen();
        Yodo1U3dLeaderboard.updateScore("best", 42);
        Yodo1U3dRecordVideo.BeginRecordVideo();
        Yodo1U3diCloud.saveToCloud("Extra", "v1");
        Yodo1U3diCloud.DeleteFromCloud("Extra");
        Yodo1U3diCloud.loadToCloud("Extra");
        Yodo1LocalPushNotification.PushNotification("daily", 7, 3600, "Title", "Back");
        Yodo1LocalPushNotification.CancelNotification("daily", 7);
        Assert.Equal(new[] { "showBannerAd", "hideBanner", "showNativeAd 1 2 3 4", "removeNativeAd", "showIapInterstitialAd",
            "achievementsOpen", "achievementsUnlock first", "achievementsUnlock steps 3", "getAchievementSteps Game OnSteps",
            "leaderboardsOpen", "updateScore best 42", "BeginRecordVideo", "saveToCloud Extra", "saveToCloud Extra", "loadToCloud Extra",
            "PushNotification daily 7 3600 Title Back", "CancelNotification daily 7" }, Yodo1U3dSDK.Calls);

        // source.played records every clip in order. Starting a run plays sfxTargetHit, and
        // PlayAudio with loop true leaves the source looping.
        AudioSource source = Play.Game.GetComponent<AudioSource>();
        Play.Run("click Play");
        Assert.Equal(new[] { Play.Game.sfxTargetHit }, source.played);
        AudioManager audio = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        AudioClip loop = new AudioClip(), once = new AudioClip();
        audio.PlayAudio(source, loop, true);
        audio.PlayAudioOnce(source, once);
        Assert.Equal(new[] { Play.Game.sfxTargetHit, loop, once }, source.played);
        Assert.True(source.loop);
    }
}
