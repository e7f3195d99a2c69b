/*
 * Central singleton controller for one scene of a climbing game: it runs a four-state loop (Menu,
 * Game, Advert, EndGame), scrolls planks, trunks and markers downward every physics step, and
 * turns the player's height into the run's score. Awake publishes the Instance, Start spawns the
 * opening level and enters Menu, and SetState swaps the GUI panels and input flags for each state.
 * A fall below the camera starts the EndGame coroutine, which after two seconds shows the death
 * screen with a revive countdown. Revive or Restart returns to Game. High score, play counts and
 * settings live in SaveGameManager.prefsData, and Yodo1SDKManager receives the ad, purchase, share
 * and analytics calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NaughtyAttributes;
using ScriptableVariables;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set only by Awake, and only once save data has loaded, so other scripts can reach this
    /// controller without holding a reference.
    /// </summary>
    public static GameManager Instance = null;

    /// <summary>
    /// Reads and writes go straight to SaveGameManager.prefsData, with no local copy, so the value
    /// is persisted whenever SaveData is next called.
    /// </summary>
    public int highScore
    {
        get { return SaveGameManager.prefsData.highScore; }
        private set { SaveGameManager.prefsData.highScore = value; }
    }

    public int playedCount
    {
        get { return SaveGameManager.prefsData.playedCount; }
        private set { SaveGameManager.prefsData.playedCount = value; }
    }

    /// <summary>
    /// Maps difficultyLevel onto 0..1 against MaxDifficulty, clamped by InverseLerp, then shapes it
    /// with difficultyCurve. For example, level 5 with a maximum of 10 gives 0.5, and the result is
    /// difficultyCurve.Evaluate(0.5). Every scroll step below reads this value through
    /// plankSpeed.Interpolate.
    /// </summary>
    public float NormalisedDifficulty
    {
        get
        {
            return difficultyCurve.Evaluate(Mathf.InverseLerp(0f, MaxDifficulty.Value, difficultyLevel.Value));
        }
    }

    [HideInInspector]
    public float PlankNormalisedDifficulty
    {
        get
        {
            // Shaped by plankDifficultyCurve, as the speed difficulty is by difficultyCurve.
            return (plankDifficultyCurve.Evaluate(Mathf.InverseLerp(0f, plankMaxDifficulty.Value, plankDifficultyLevel.Value)));
        }
    }

    public bool CanRevive
    {
        get { return canRevive; }
        private set { canRevive = value; }
    }

    /// <summary>
    /// Created lazily from Resources the first time it is read, then reused. SetParent with
    /// worldPositionStays false keeps its authored UI layout under the object named "Canvas (GUI)",
    /// which must exist in the scene.
    /// </summary>
    public GameObject Spinning
    {
        get
        {
            if (spinning == null)
            {
                spinning = Instantiate(Resources.Load("SpinningAnimator")) as GameObject;
                spinning.transform.SetParent(GameObject.Find("Canvas (GUI)").transform, false);
            }
            return spinning;
        }
    }

    /// <summary>
    /// Built the same lazy way as Spinning: loaded and parented to the GUI canvas only on first
    /// access.
    /// </summary>
    public GameObject GooglePop
    {
        get
        {
            if (googlePop == null)
            {
                googlePop = Instantiate(Resources.Load("googlePop")) as GameObject;
                googlePop.transform.SetParent(GameObject.Find("Canvas (GUI)").transform, false);
            }
            return googlePop;
        }
    }


    public bool IsComment
    {
        get
        {
            return false;
        }

        set
        {
            SaveGameManager.prefsData.isComment = value ? 0 : 1;
        }
    }

    public int GameCount
    {
        get { return SaveGameManager.prefsData.gameCount; }
        set { SaveGameManager.prefsData.gameCount = value; }
    }

    /// <summary>
    /// SetState is the only method shown that assigns gameState, and FixedUpdate branches on it
    /// every physics step.
    /// </summary>
    public enum GameState
    {
        Menu,
        Game,
        Advert,
        EndGame
    }

    [Section("Game")] public GameState gameState;
    public int currentScore;


    /// <summary>
    /// Best whole-unit height of the current run. It is the score shown on screen, compared with
    /// highScore and sent to analytics.
    /// </summary>
    [Section("Current Score")] public int furthestDistanceTravelled;
    public float playerHeight;
    /// <summary>
    /// Total distance the world has been scrolled down this run. Adding it back to the player's y
    /// gives the true climbed height.
    /// </summary>
    private float _levelProgress;
    public int deletedBlockCount;
    public int difficultHeightChange = 80;
    public bool firstPull = false;

    [Section("Audio")] public AudioClip sfxTargetHit;
    public AudioMixerGroup mixer;

    [Section("Speed Difficulty")] public FloatVariable difficultyLevel;
    public FloatVariable difficultyStep;
    public FloatVariable MaxDifficulty;
    public AnimationCurve difficultyCurve;
    public int difficultyHeightStep;

    [Section("Plank Difficulty")] public FloatVariable plankDifficultyLevel;
    public FloatVariable plankDifficultyStep;
    public FloatVariable plankMaxDifficulty;
    public int difficultyPlankStep, wingSpawnScore;
    public int difficultyPlankChange = 80;
    public AnimationCurve plankDifficultyCurve;

    [Section("Camera")] public FloatVariable cameraFollowSpeed;
    public bool followCam;
    public GameObject camAnchor;
    private const int CAMERA_Z_POSITION = -28;

    [Section("Player")] public Woodpecker player;

    [Section("GUI")] public GameObject bestHeightGraphic;
    public GUIMainMenu guiMainMenu;
    public GUISettings guiSettings;
    public GUIGameInfo guiGameInfo;
    public GUIEndSplash guiEndSplash;
    public GUIPauseScreen guiPause;
    public GUILanguageSelect guiLanguage;

    public GameObject adTest;
    public PullbackGuide pullbackGuide;
    public LineRenderer trajectoryRenderer;
    public Rotator teleportEffect;


    [Section("Wings")] public GameObject wingObject;
    private const int WING_SPAWN_INTERVAL = 100;
    public List<GameObject> wingList;

    public PlankManager plankManager;
    public GameObject MessagePop;
    public LocalisedText MessagePopTxt;

    public LocalisedStringData[] Message;

    [Section("Trunks")] public TrunkManager trunkManager;

    [Section("Options")] public bool isTapticEnabled;
    public bool isAudioMuted;
    public float countdownSpeed;

    [Section("Debug")] public GUIDebugMenu guiDebugMenu;
    public Text lblDifficulty;
    private bool _debugEnabled;
    public bool showADTest;
    public BoolVariable showTreeGraphics;
    public bool oldJump;
    public GameObject fpsCounter;
    public bool listenForInput;
    /// <summary>
    /// Allows one revive per run. Start sets it true, a real revive sets it false, and
    /// SetState(EndGame) clears it for runs under 50.
    /// </summary>
    private bool canRevive;
    /// <summary>
    /// Latch that lets a fall trigger EndGame once per life. FixedUpdate sets it, and Start and
    /// Revive clear it.
    /// </summary>
    private bool isDropOut = false;

    /// <summary>
    /// Seconds left on the revive countdown. SetState sets it to guiEndSplash.TimeSpan and
    /// FixedUpdate drains it during EndGame.
    /// </summary>
    [SerializeField] private float endTimer;
    public bool isPaused;
    public GameObject btn_puse;
    public GameObject portalObj;

    public GameObject endEffect;

    private GameObject spinning;
    private GameObject googlePop;
    private static bool isOpenApp = false;

    public delegate void LocalisationChanged();

    public static event LocalisationChanged OnLocalisationChanged;

    public GameObject shareCamera;
    public GameObject shareObj;

    /// <summary>
    /// Runs before Start, so the Instance and the fonts are ready before any Start method reads
    /// them.
    /// </summary>
    private void Awake()
    {
        // Without loaded save data, every property backed by prefsData would fail, so the scene
        // hands control to the Splash scene instead.
        if (SaveGameManager.prefsData == null)
        {
            SceneManager.LoadScene("Splash");
            return;
        }

        Instance = this;
        LocalisationProvider.LoadFonts();

        CommentSet();
    }

    private void CommentSet()
    {
        if (IsComment && !isOpenApp)
        {
            GameCount = 0;
            isOpenApp = true;
        }
    }

    [Section("Assets")] public AssetManager assetsManager;
    // Use this for initialization

    private void Start()
    {
        // Restart also calls this method to rebuild a run, so everything here must be safe to
        // repeat.
        AppPhoneSettings();
        InitialBootSettings();
        GeneratePlankIDs();

        SetState(GameState.Menu);

        // Three planks and two trunks make the opening level. Later code indexes activePlanks[0],
        // so the first call must leave at least one plank in that list.
        plankManager.SpawnPlank(true);
        plankManager.SpawnPlank(true);
        plankManager.SpawnPlank(true);

        trunkManager.SpawnTrunk();
        trunkManager.SpawnTrunk();

        // The anchor goes back to the origin; FixedUpdate moves it from here once the first pull
        // sets firstPull.
        camAnchor.transform.position = new Vector3(0, 0, -0.1f);

        // Until the player's first pull, the Game branch of FixedUpdate does nothing, so the world
        // stays still while the tutorial or drag hint is shown.
        firstPull = false;

        if (plankManager.activePlanks[0].GetComponent<GraffitiWall>() != null)
        {
            plankManager.activePlanks[0].GetComponent<GraffitiWall>().SetGraffitiWall();
        }

        canRevive = true;
        isDropOut = false;
        OldJump(oldJump);
        guiSettings.Init();

        // At launch, users who have not bought ad removal see either the KT ad or an interstitial.
        // The KT check comes first, so the interstitial is tried only when the KT ad is not due.
        if (!Yodo1SDKManager.Instance.isBoughtRemoveAD())
        {
            if (Yodo1SDKManager.Instance.isShowMainKtAd())
            {
                if (Yodo1SDKManager.Instance.m_KtNotice)
                {
                    Yodo1SDKManager.Instance.ShowKTAd("mainad", null);
                }
            }
            else if (Yodo1SDKManager.Instance.isShowMainAD())
            {
                if (Yodo1SDKManager.Instance.m_InterstitialAd)
                {
                    Yodo1SDKManager.Instance.ShowAD();
                }
            }
        }

        shareObj.SetActive(false);
    }

    public int difficultyPlankHeightIndex;

    /// <summary>
    /// In Unity, Time.deltaTime read inside FixedUpdate returns the fixed step, so each scroll
    /// below moves speed × step per physics tick.
    /// </summary>
    void FixedUpdate()
    {
        switch (gameState)
        {
            case GameState.Menu:
                break;

            case GameState.Game:

                // All scrolling, scoring, death checks and camera following wait for the first
                // pull. This method sets firstPull false only in Start and Revive.
                if (firstPull)
                {
                    // Walks backwards so that removing element i leaves the unvisited lower
                    // indices in place.
                    for (int i = plankManager.activePlanks.Count - 1; i >= 0; i--)
                    {
                        plankManager.activePlanks[i].transform.position += Vector3.down *
                                                                           plankManager.plankSpeed.Interpolate(
                                                                               NormalisedDifficulty) * Time.deltaTime;

                        // A plank is culled once its top edge sinks 40 below the anchor. Example:
                        // anchor y 10, plank centre -32, height 4 gives a top of -30 ≤ -30, so the
                        // plank is destroyed and a new one is spawned, keeping the count steady.
                        if (plankManager.activePlanks[i].transform.position.y +
                            plankManager.activePlanks[i].dimensions.y / 2 <= camAnchor.transform.position.y - 40)
                        {
                            Destroy(plankManager.activePlanks[i].gameObject);
                            deletedBlockCount++;
                            plankManager.activePlanks.Remove(plankManager.activePlanks[i]);
                            plankManager.SpawnPlank(true);
                        }
                    }

                    // Trunks scroll at the same speed as planks but are culled by their pivot at
                    // 100 below the anchor.
                    for (int i = trunkManager.activeTrunks.Count - 1; i >= 0; i--)
                    {
                        trunkManager.activeTrunks[i].transform.position += Vector3.down *
                                                                           plankManager.plankSpeed.Interpolate(
                                                                               NormalisedDifficulty) * Time.deltaTime;

                        // When a trunk is culled, another is spawned so the trunk count stays
                        // steady.
                        if (trunkManager.activeTrunks[i].transform.position.y <= camAnchor.transform.position.y - 100)
                        {
                            Destroy(trunkManager.activeTrunks[i].gameObject);
                            trunkManager.activeTrunks.Remove(trunkManager.activeTrunks[i]);
                            trunkManager.SpawnTrunk();
                        }
                    }

                    // Scrolling stays frozen until the run passes 50 and during teleports. The
                    // range set here is read on the next step, because the moves above have
                    // already used the current one.
                    if (furthestDistanceTravelled < 50 || player._teleporting || !firstPull)
                    {
                        plankManager.plankSpeed.SetValue(0, 0);
                    }
                    else
                    {
                        plankManager.plankSpeed.SetValue(3f, 8f);
                    }

                    // The trunk spawn point sinks with the world so new trunks keep lining up with
                    // those already scrolled.
                    trunkManager.trunkSpawn.transform.position += Vector3.down *
                                                                  plankManager.plankSpeed.Interpolate(
                                                                      NormalisedDifficulty) * Time.deltaTime;
                    // Every downward shift applied this step is also added here, so height is
                    // measured in the unscrolled frame.
                    _levelProgress += plankManager.plankSpeed.Interpolate(NormalisedDifficulty) * Time.deltaTime;
                    // Example: a player at y 5 after the world has scrolled 20 is at height 25.
                    playerHeight = player.transform.position.y + _levelProgress;
                    // The cast truncates, and Max stops the score from dropping when the player
                    // falls back.
                    furthestDistanceTravelled = Mathf.Max(furthestDistanceTravelled, (int) playerHeight);

                    // The best-height marker was placed at y = highScore when the run began, so it
                    // must scroll like the planks to keep marking that height.
                    if (bestHeightGraphic.gameObject.activeSelf)
                    {
                        bestHeightGraphic.transform.position += Vector3.down *
                                                                plankManager.plankSpeed.Interpolate(
                                                                    NormalisedDifficulty) * Time.deltaTime;
                    }

                    // Once the run beats the stored best, the marker is hidden for the rest of the
                    // run.
                    if (furthestDistanceTravelled > highScore)
                    {
                        bestHeightGraphic.SetActive(false);
                    }

                    // Falling 15 units below the camera ends the run. This check fires on every
                    // FixedUpdate while the player stays below, but only the first starts EndGame.
                    if (player.transform.position.y < Camera.main.transform.position.y - 15.0f)
                    {
                        // isDropOut limits the fail analytics and the EndGame coroutine to one per
                        // life; Revive clears it.
                        if (!isDropOut)
                        {
                            isDropOut = true;

                            if (player.CanAttach)
                            {
                                Yodo1SDKManager.Instance.AnalyticsData(
                                    StaticString.EventAnalyticsKey.drop_out,"1");
                            }
                            else
                            {
                                Yodo1SDKManager.Instance.AnalyticsData(
                                    StaticString.EventAnalyticsKey.click_board_fail,"1");
                            }

                            StartCoroutine(EndGame());
                        }
                    }

                    // The last attach point is kept in scrolled space too, so the player's return
                    // or teleport target stays under the same plank.
                    player.lastAttachedPos += Vector3.down * plankManager.plankSpeed.Interpolate(NormalisedDifficulty) *
                                              Time.deltaTime;

                    // By default the camera keeps its height and follows only the player's x.
                    goalPos = player.transform.position;
                    goalPos.y = camAnchor.transform.position.y;
                    goalPos.z = 0;

                    // The camera follows in full when followCam is set or the player climbs above
                    // the camera, so it rises but does not drop with a fall.
                    if (followCam || player.transform.position.y > Camera.main.transform.position.y)
                    {
                        goalPos = player.transform.position;
                        goalPos.z = 0;
                    }

                    // During a boost the camera snaps to the target so the player does not leave
                    // the view. Otherwise it eases towards it.
                    if (player.Boosting)
                    {
                        camAnchor.transform.position = goalPos;
                    }
                    else
                    {
                        // While the tutorial slows time, the camera holds still.
                        if (!player.tutorial.slowTime)
                        {
                            // Unscaled fixed time keeps the easing rate independent of
                            // Time.timeScale.
                            smoothPos = Vector3.Lerp(camAnchor.transform.position, goalPos,
                                cameraFollowSpeed.Value * Time.fixedUnscaledDeltaTime);
                            camAnchor.transform.position = smoothPos;
                        }
                    }
                }

                break;

            case GameState.Advert:

                break;

            case GameState.EndGame:
                // The countdown runs only while no ad is playing and a revive is still on offer.
                if (!guiEndSplash.ad)
                {
                    if (canRevive)
                    {
                        // countdownSpeed multiplies the drain. The fill loses 0.2 per second at
                        // speed 1, so a full ring empties in 5 seconds, and in 2 seconds after
                        // IncreaseCountdownSpeed has raised the speed to 2.5.
                        endTimer -= 1 * Time.deltaTime * countdownSpeed;
                        guiEndSplash.timerImage.fillAmount -= 0.2f * Time.deltaTime * countdownSpeed;
                        guiEndSplash.countDownTimer = endTimer;
                    }
                }

                if (endTimer <= 0)
                {
                    guiEndSplash.ShowButtons();
                    guiEndSplash.HideButtons();
                }

                break;
        }

        // Runs in every state, so the label keeps the last run's score on the end screen.
        guiGameInfo.lblCurrentScore.text = furthestDistanceTravelled.ToString("F0");
    }

    void AppPhoneSettings()
    {
        // Caps rendering at 30 frames per second for the whole app.
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// Resets per-run counters and difficulty, and copies persisted settings into the fields and
    /// toggles. It runs on every Start, including the one Restart triggers.
    /// </summary>
    void InitialBootSettings()
    {
        Time.timeScale = 1.0f;
        currentScore = -1;
        difficultyLevel.Value = 1;
        plankDifficultyLevel.Value = 1;
        difficultHeightChange = 80;
        difficultyPlankChange = 80;

        isTapticEnabled = SaveGameManager.prefsData.haptic;
        isAudioMuted = SaveGameManager.prefsData.audio;
        showADTest = SaveGameManager.prefsData.ad;

        guiSettings.taptic.isOn = isTapticEnabled;
        guiSettings.audio.isOn = isAudioMuted;

        // Any locale other than English selects the simplified Chinese toggle.
        if (LocalisationProvider.Locale == LOCALE_ISO.en)
        {
            guiLanguage.english.isOn = true;
            guiLanguage.simpleChinese.isOn = false;
        }
        else
        {
            guiLanguage.simpleChinese.isOn = true;
            guiLanguage.english.isOn = false;
        }

        guiMainMenu.gameObject.SetActive(true);

        RenderSettings.fog = false;

        //Reset data
        deletedBlockCount = 0;
        currentScore = 0;
        furthestDistanceTravelled = 0;
        wingSpawnScore = 500;
    }

    /// <summary>
    /// Gives every plank prefab a unique index, counting on across collections. Example:
    /// collections of 3 and 2 planks get indices 0–2 and 3–4. Each prefab needs a Plank component,
    /// or GetComponent returns null and the assignment throws.
    /// </summary>
    void GeneratePlankIDs()
    {
        int i = 0;

        if (plankManager.plankCollections != null)
        {
            for (int j = 0; j < plankManager.plankCollections.Count; j++)
            {
                for (int k = 0; k < plankManager.plankCollections[j].planks.Count; k++)
                {
                    plankManager.plankCollections[j].planks[k].GetComponent<Plank>().index = i++;
                }
            }
        }
    }

    /// <summary>
    /// Changes the shown GUI, input and player for the target state. Only the EndGame case refuses
    /// to re-enter its own state.
    /// </summary>
    public void SetState(GameState _newState)
    {
        // Blur is on only for EndGame. Cases below may turn it on again for pop-ups.
        Camera.main.GetComponent<PostprocessBlur>().enabled = _newState == GameState.EndGame;

        switch (_newState)
        {
            case GameState.Menu:
                endEffect.SetActive(false);
                assetsManager.LoadChoice();
                pullbackGuide.enabled = false;
                guiDebugMenu.gameObject.SetActive(false);
                guiGameInfo.gameObject.SetActive(false);
                guiMainMenu.gameObject.SetActive(true);
                guiEndSplash.gameObject.SetActive(false);

                listenForInput = false;
                gameState = GameState.Menu;
                // GameCount is reset once it reaches 10 plays.
                if (GameCount >= 10)
                {
                    GameCount = 0;
                    if (IsComment)
                    {
                        GooglePop.SetActive(true);
                        Camera.main.GetComponent<PostprocessBlur>().enabled = true;
                        guiMainMenu.bottomBar.SetActive(false);
                        guiMainMenu.btn_play.SetActive(false);
                        Yodo1SDKManager.Instance.AnalyticsData(
                            StaticString.EventAnalyticsKey.display_rate_banner,"1");
                    }
                }

                break;

            case GameState.Game:
                if (plankManager.activePlanks[0].GetComponent<GraffitiWall>() != null)
                {
                    plankManager.activePlanks[0].GetComponent<GraffitiWall>().SetGraffitiWall();
                }

                guiDebugMenu.gameObject.SetActive(false);
                guiGameInfo.gameObject.SetActive(true);
                guiMainMenu.gameObject.SetActive(false);
                guiEndSplash.gameObject.SetActive(false);

                pullbackGuide.enabled = true;
                listenForInput = true;
                // Refills the revive countdown so a revived run starts with a full timer for its
                // next death.
                endTimer = guiEndSplash.TimeSpan;

                if (plankManager.activePlanks.Count != 0 &&
                    plankManager.activePlanks[0].GetComponentInChildren<Canvas>() != null)
                {
                    plankManager.activePlanks[0].GetComponentInChildren<Canvas>().enabled = true;
                }

                // The best-height marker is placed only on a fresh run, since Revive clears
                // canRevive outside debug mode. It appears only for bests above 80.
                if (canRevive)
                {
                    if (highScore > 80)
                    {
                        bestHeightGraphic.transform.position = new Vector3(0, highScore, 0);
                        bestHeightGraphic.SetActive(true);
                    }
                    else
                    {
                        bestHeightGraphic.SetActive(false);
                    }
                }

                // Players whose best is under 50 get the drag hint at the start of each run.
                if (highScore < 50)
                {
                    StartCoroutine(player.tutorial.ShowDrag(true, 0f));
                }

                gameState = GameState.Game;

                //Enable player
                player.enabled = true;
                // The player is enabled and attached at the start of every run, including after a
                // revive.
                player.Attach(false);
                break;

            // Used while an ad is showing: the player and all run GUI are switched off so no input
            // reaches the game.
            case GameState.Advert:
                player.enabled = false;

                listenForInput = false;
                guiDebugMenu.gameObject.SetActive(false);
                guiGameInfo.gameObject.SetActive(false);
                guiMainMenu.gameObject.SetActive(false);
                guiEndSplash.gameObject.SetActive(false);
                pullbackGuide.enabled = false;

                gameState = GameState.Advert;
                break;

            case GameState.EndGame:
                // EndGame can be requested twice, so a repeat request ends here and the score and
                // analytics are not recorded twice.
                if (gameState == _newState)
                {
                    return;
                }

                print("End");
                Time.timeScale = 1;
                endTimer = guiEndSplash.TimeSpan;
                countdownSpeed = 1;
                listenForInput = false;

                bestHeightGraphic.gameObject.SetActive(false);

                guiEndSplash.ad = false;
                guiGameInfo.gameObject.SetActive(false);
                guiEndSplash.gameObject.SetActive(true);
                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.death_screen,"1");
                pullbackGuide.enabled = false;

                // Runs under 50 lose the revive outside debug mode. Example: a death at 40 sets
                // canRevive false, so the end screen goes straight to home, restart and share.
                if (furthestDistanceTravelled < 50 &&
                    !Yodo1SDKManager.Instance.IsDebugModel)
                {
                    canRevive = false;
                }

                // && binds before ||, so debug mode bypasses the revive and distance checks, but a
                // rewarded video must still be enabled and ready.
                if ((canRevive && furthestDistanceTravelled >= 50 || Yodo1SDKManager.Instance.IsDebugModel) && Yodo1SDKManager.Instance.m_VideoPlay && Yodo1U3dAdvert.VideoIsReady())
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.show_revive, "1");
                    guiEndSplash.reviveButton.SetActive(true);
                    guiEndSplash.timerObj.SetActive(true);
                    guiEndSplash.homeButton.SetActive(false);
                    guiEndSplash.restartButton.SetActive(false);
                    guiEndSplash.shareButton.SetActive(false);
                }
                else
                {
                    guiEndSplash.reviveButton.SetActive(false);
                    guiEndSplash.timerObj.SetActive(false);
                    guiEndSplash.homeButton.SetActive(true);
                    guiEndSplash.restartButton.SetActive(true);
                    guiEndSplash.shareButton.SetActive(true);
                    // Without a revive offer, an interstitial may show, unless ads were bought
                    // away or a review video is pending.
                    if (Yodo1SDKManager.Instance.m_InterstitialAd && !Yodo1SDKManager.Instance.isBoughtRemoveAD())
                    {
                        if (Yodo1SDKManager.Instance.IsShowAD() && Yodo1SDKManager.Instance.IsTimes && !Yodo1SDKManager.Instance.IsPlayVideoInReview)
                        {
                            Yodo1SDKManager.Instance.ShowAD();
                        }
                    }
                }
                

                gameState = GameState.EndGame;

                // The best is raised only after the death screen has compared against it, so a
                // record shows its message.
                if (furthestDistanceTravelled > highScore)
                {
                    highScore = furthestDistanceTravelled;
                }

                // The best must be raised before this save so a record survives the app closing on
                // the death screen.
                SaveGameState();

                //Analytics
                Yodo1SDKManager.Instance.AnalyticsData(
                    StaticString.GetScoreArea(furthestDistanceTravelled),"1");

                //要重新设置为false的位置
                if (canRevive)
                {
                    // IsPlayVideoInReview is set by a real Revive. Here it is cleared while a
                    // revive is still unused; after a revived run ends again, the reward video
                    // below plays once and the flag is cleared.
                    Yodo1SDKManager.Instance.IsPlayVideoInReview = false;
                }
                if (Yodo1SDKManager.Instance.IsPlayVideoInReview)
                {
                    Yodo1SDKManager.Instance.ShowRewardVideo((success, message) =>
                    {
                        Debug.Log(string.Format("ShowVideo {0}, Message:{1}", success, message));
                        if (success)
                        {
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.ad_finish, "1");
                        }
                    });
                    Yodo1SDKManager.Instance.IsPlayVideoInReview = false;
                }

                //教学局数算平均数
                if (playedCount <= 20 && playedCount > 0)
                {
                    Yodo1SDKManager.Instance.AnalyticsData(
                        StaticString.GetTutorialRound(playedCount),"1");

                    // TutorialScore_5_Rounds has collected the first five runs by the time
                    // playedCount reads 5. Example: a total of 250 reports an average of 50.
                    if (playedCount == 5)
                    {
                        var averageScore =
                            Mathf.RoundToInt((SaveGameManager.prefsData.TutorialScore_5_Rounds /
                                              5));
                        Yodo1SDKManager.Instance.AnalyticsData(
                            StaticString.AverageTravelledScore(averageScore, "score_tutorial_average_5_rounds_{0}"),"1");
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Places a wing 30 units above the player at a random x in [-4, 4] and z -4. It is kept in
    /// wingList so Restart can destroy it.
    /// </summary>
    public void SpawnWings()
    {
        float xValue = Random.Range(-4f, 4f);
        GameObject wing = Instantiate(wingObject, new Vector3(xValue, player.transform.position.y + 30, -4f),
            Quaternion.identity, null);
        wingList.Add(wing);
    }

    /// <summary>
    /// Shows the bonus text, shakes the camera locally and plays the hit sound.
    /// </summary>
    public int ShowPopUp(int _base, int _bonus = 0, string _message = "")
    {
        guiGameInfo.ShowBonusScore(_bonus, _message);
        iTween.PunchPosition(Camera.main.gameObject,
            iTween.Hash("amount", (Vector3) Random.insideUnitCircle * 0.8f, "time", .47f, "easeType",
                iTween.EaseType.easeOutSine, "isLocal", true));

        GetComponent<AudioSource>().PlayOneShot(sfxTargetHit);
        // Adds base and bonus and returns the new total. Example: a score of 20 with base 10 and
        // bonus 5 returns 35.
        return currentScore += _base + _bonus;
    }

    public void SetHighScoreMarkers()
    {
    }

    public void RefreshDate()
    {
        guiMainMenu.RefreshHighScore();
    }

    /// <summary>
    /// Recursively builds the world-space bounds of the renderers under a transform and returns
    /// true if it found any. Pass encapsulate as false to start fresh.
    /// </summary>
    public static bool GetBoundWithChildren(Transform transform, ref Bounds pBound, ref bool encapsulate)
    {
        Bounds _childBound;
        _childBound = new Bounds();

        bool result = false;

        //Encapsulate our parent and it self
        if (transform.gameObject.GetComponent<Renderer>() != null)
        {
            _childBound = transform.gameObject.GetComponent<Renderer>().bounds;

            // The first renderer found replaces whatever pBound held and flips encapsulate, so
            // later renderers only grow the box.
            if (encapsulate)
            {
                pBound.Encapsulate(_childBound.min);
                pBound.Encapsulate(_childBound.max);
            }
            else
            {
                pBound.min = _childBound.min;
                pBound.max = _childBound.max;

                encapsulate = true;
            }

            result = true;
        }

        //Now Encapsulate all their Children (recursive function)
        foreach (Transform child in transform)
        {
            // A child whose tag contains "Target" is skipped along with its whole subtree. The
            // transform passed in is never skipped.
            if (child.tag.Contains("Target"))
                continue;

            if (GetBoundWithChildren(child, ref pBound, ref encapsulate))
            {
                result = true;
            }
        }

        // True if this transform or any child it visited had a renderer, so false means pBound was
        // not touched.
        return result;
    }

    public void SaveGameState()
    {
        SaveGameManager.prefsData.highScore = highScore;
        SaveGameManager.Instance.SaveData();
    }

    /// <summary>
    /// Resets the best and the audio and haptic settings, then goes through ReloadScene, which also
    /// counts this as a finished play.
    /// </summary>
    public void DeleteData()
    {
        SaveGameManager.prefsData.highScore = 0;
        SaveGameManager.prefsData.audio = true;
        SaveGameManager.prefsData.haptic = true;
        ReloadScene();
    }

    /// <summary>
    /// Does nothing if no save file exists. Otherwise the file is deleted, replaced by a fresh
    /// SaveGame on disk, and the Main scene reloads.
    /// </summary>
    public void DeleteArchive()
    {
        if (File.Exists(SaveGameManager.persistentDataPath))
        {
            File.Delete(SaveGameManager.persistentDataPath);
            print("delete local save data");
            SaveGameManager.saveData = new SaveGame();
            SaveGameManager.Instance.SaveData();
            SceneManager.LoadScene("Main");
        }
    }

    /// <summary>
    /// Records the finished run, then reloads Main. Unity completes the load on a later frame, so
    /// the counters below still apply to this run.
    /// </summary>
    public void ReloadScene()
    {
        // Only runs played while playedCount is 0–4 add to the five-round total, since the counter
        // is raised at the end.
        if (playedCount < 5)
        {
            SaveGameManager.prefsData.TutorialScore_5_Rounds += furthestDistanceTravelled;
        }
        // EndGame has already raised highScore to the run's height, so a new record compares equal
        // and is sent to the leaderboard.
        if (furthestDistanceTravelled >= highScore)
        {
            Debug.Log("update highScore: "+ furthestDistanceTravelled);
            Yodo1SDKManager.Instance.UpdateScore("YOUR_LEADERBOARD_ID", furthestDistanceTravelled);
        }
        SceneManager.LoadScene("Main");

        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_restart,"1");
        if (IsComment)
        {
            GameCount++;
        }

        playedCount++;
    }

    /// <summary>
    /// While a revive is still offered on a run over 50, the restart button only speeds up the
    /// countdown, so a second press comes once the offer lapses. Example: at 60 the countdown jumps
    /// from speed 1 to 2.5.
    /// </summary>
    public void RestartButton()
    {
        if (canRevive && furthestDistanceTravelled > 50)
        {
            IncreaseCountdownSpeed();
        }
        else
        {
            StartCoroutine(Restart());
        }
    }

    public void Home()
    {
        ReloadScene();
    }

    /// <summary>
    /// Adds 1.5 per press and takes effect on the next FixedUpdate drain. SetState(EndGame) resets
    /// it to 1.
    /// </summary>
    public void IncreaseCountdownSpeed()
    {
        countdownSpeed += 1.5f;
    }

    /// <summary>
    /// Switching the debug menu on pauses time and input. Switching it off restores only the panel
    /// that matches the current state.
    /// </summary>
    public void ToggleDebugOptions()
    {
        _debugEnabled = !_debugEnabled;

        if (_debugEnabled)
        {
            listenForInput = false;
            // At timeScale 0, Unity stops calling FixedUpdate, so all scrolling halts.
            Time.timeScale = 0f;
            guiDebugMenu.gameObject.SetActive(true);
            guiMainMenu.gameObject.SetActive(false);
            guiGameInfo.gameObject.SetActive(false);
        }
        else
        {
            listenForInput = true;
            Time.timeScale = 1;
            guiDebugMenu.gameObject.SetActive(false);

            if (gameState == GameState.Menu)
            {
                guiMainMenu.gameObject.SetActive(true);
            }

            if (gameState == GameState.Game)
            {
                guiGameInfo.gameObject.SetActive(true);
            }
        }
    }

    public void ListenToInput()
    {
        listenForInput = true;
    }

    /// <summary>
    /// Stores the choice in prefs and shows or hides the frame-rate counter to match.
    /// </summary>
    public void FPSToggle(bool _value)
    {
        SaveGameManager.prefsData.fps = _value;

        if (_value)
        {
            fpsCounter.SetActive(true);
        }
        else
        {
            fpsCounter.SetActive(false);
        }
    }

    /// <summary>
    /// Writes to the mixer's exposed "Master" volume: -80 dB silences the game and 0 dB restores
    /// full level.
    /// </summary>
    public void MuteAudio(bool _value)
    {
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_music,"1");
        isAudioMuted = _value;
        SaveGameManager.prefsData.audio = _value;

        if (isAudioMuted)
        {
            mixer.audioMixer.SetFloat("Master", -80.0f);
        }
        else
        {
            mixer.audioMixer.SetFloat("Master", 0.0f);
        }
    }

    public void EnableTaptic(bool _value)
    {
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_vibrate,"1");
        isTapticEnabled = _value;
        SaveGameManager.prefsData.haptic = _value;
    }

    /// <summary>
    /// Stores the flag in prefs and shows or hides the adTest object to match.
    /// </summary>
    public void ShowAd(bool _value)
    {
        showADTest = _value;
        SaveGameManager.prefsData.ad = _value;

        if (showADTest)
        {
            adTest.SetActive(true);
        }
        else
        {
            adTest.SetActive(false);
        }
    }

    public void Rating()
    {
        string url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        Yodo1U3dUtils.openReviewPage(url);
    }

    public void Leaderboard()
    {
        if (!Yodo1U3dAccount.isLogin())
        {
            Yodo1U3dAccount.login(Yodo1U3dConstants.Yodo1AccountType.OUT_GoogleService, null); 
        }
        Yodo1SDKManager.Instance.OpenLeaderboards();
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_leaderboard,"1");
    }

    /// <summary>
    /// Freezes the run with timeScale 0 and blurs the view. An interstitial may show when ads are
    /// enabled, not bought away and due.
    /// </summary>
    public void Pause()
    {
        Camera.main.GetComponent<PostprocessBlur>().enabled = true;
        btn_puse.SetActive(false);
        listenForInput = false;
        guiPause.gameObject.SetActive(true);
        isPaused = true;
        // This freeze is lifted only by UnPause or by code that sets Time.timeScale itself.
        Time.timeScale = 0f;

        if (Yodo1SDKManager.Instance.m_InterstitialAd && !Yodo1SDKManager.Instance.isBoughtRemoveAD())
        {
            if (Yodo1SDKManager.Instance.IsShowAD() && Yodo1SDKManager.Instance.IsTimes)
            {
                Yodo1SDKManager.Instance.ShowAD();
            }
        }
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_pause,"1");
    }

    /// <summary>
    /// Undoes every step of Pause and resumes normal time.
    /// </summary>
    public void UnPause()
    {
        Camera.main.GetComponent<PostprocessBlur>().enabled = false;
        btn_puse.SetActive(true);
        guiPause.gameObject.SetActive(false);
        listenForInput = true;
        isPaused = false;
        Time.timeScale = 1f;
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_continue,"1");
    }


    public void OpenSettings()
    {
        Camera.main.GetComponent<PostprocessBlur>().enabled = true;
        guiMainMenu.gameObject.SetActive(false);
        guiSettings.gameObject.SetActive(true);
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_settings,"1");
    }

    public void CloseSettings()
    {
        Camera.main.GetComponent<PostprocessBlur>().enabled = false;
        guiMainMenu.gameObject.SetActive(true);
        guiSettings.gameObject.SetActive(false);
    }

    public void OpenLanguage()
    {
        guiSettings.gameObject.SetActive(false);
        guiLanguage.gameObject.SetActive(true);
    }

    public void CloseLanguage()
    {
        guiSettings.gameObject.SetActive(true);
        guiLanguage.gameObject.SetActive(false);
    }

    public void OpenKTPlay()
    {
        Yodo1SDKManager.Instance.ShowKTPlay();
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_kt,"1");
    }

    /// <summary>
    /// The spinner stays visible until PurchaseDelegate runs and hides it.
    /// </summary>
    public void OnPurchase()
    {
        Spinning.SetActive(true);
        var removeAD = "product_removeAD";
        Yodo1SDKManager.Instance.purchase(removeAD, PurchaseDelegate);
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_iap_removead,"1");
    }

    /// <summary>
    /// Callback for the remove-ad purchase. On success it records the purchase, logs analytics,
    /// refreshes settings and saves. On failure it shows the message pop-up.
    /// </summary>
    public void PurchaseDelegate(bool PurchaseState)
    {
        if (PurchaseState)
        {
            SaveGameManager.prefsData.BoughtRemoveAdIAP = true;
            Yodo1SDKManager.Instance.AnalyticsData(
                StaticString.GetAdsbeforePurchase(SaveGameManager.prefsData.AdsBeforePurchaseCounts),"1");
            Yodo1SDKManager.Instance.AnalyticsData(
                StaticString.EventAnalyticsKey.purchase_iap,"1");
            Debug.Log("purchase succeed");
            guiSettings.ReflashSetting();
            SaveGameManager.Instance.SaveData();
        }
        else
        {
            Debug.Log("purchase failed");
            // The failure message is picked from Message by the enum's integer value, so Message
            // must be ordered to match StaticString.Message.
            MessagePopTxt.localisedStringData = Message[(int) StaticString.Message.purchase_fail];
            MessagePop.SetActive(true);
            guiSettings.BottonBar.SetActive(false);
        }

        Spinning.SetActive(false);
    }

    /// <summary>
    /// Shows a share image, captures it with the run's height text to ShareImage.png under
    /// persistentDataPath, and passes the text and path to the share call.
    /// </summary>
    public void Share()
    {
        shareObj.SetActive(true);
        Texture2D texture = (Texture2D) Resources.Load("share/sharelmage");
        shareObj.GetComponent<RawImage>().texture = texture;
        string height = furthestDistanceTravelled.ToString("F0") + " M";
        string imgPath = Application.persistentDataPath + "/ShareImage.png";
        shareCamera.GetComponent<SharePhoto>().CaptureCamera(imgPath, height);
        Yodo1SDKManager.Instance.Share(Yodo1U3dConstants.Yodo1SNSType.GOOGLE, height, imgPath, shareDelegate);
    }

    /// <summary>
    /// On failure the end-screen buttons are hidden until MessagePopOk brings them back. In either
    /// case the share overlay is hidden.
    /// </summary>
    private void shareDelegate(bool state)
    {
        if (state)
        {
            Debug.Log("share success");
        }
        else
        {
            Debug.Log("share fail");
            MessagePopTxt.localisedStringData = Message[(int) StaticString.Message.share_fail];
            MessagePop.SetActive(true);
            guiEndSplash.shareButton.SetActive(false);
            guiEndSplash.restartButton.SetActive(false);
            guiEndSplash.homeButton.SetActive(false);
        }

        shareObj.SetActive(false);
    }

    public void AutoScrolling()
    {
        player.AutoScroll();
    }

    /// <summary>
    /// Puts the player back and returns to Game. Outside debug mode a revive is allowed once per
    /// run, and it queues the reward video for the next death.
    /// </summary>
    public void Revive()
    {
        if (player == null)
        {
            print("player has been destroyed");
        }

        // Debug mode revives without using up canRevive, so it can repeat.
        if (Yodo1SDKManager.Instance.IsDebugModel)
        {
            Debug.Log("Attempted to revive, but in debug mode.");
            player.Revive();
            // The camera is moved onto the player at once so the revived player is not judged to
            // have fallen below the view.
            camAnchor.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, 0);
            canRevive = true;
            // Clearing firstPull stops the world until the player pulls again.
            firstPull = false;
            endEffect.SetActive(false);
            SetState(GameState.Game);
            isDropOut = false;
        }

        else if (canRevive)
        {
            Debug.Log("Attempted to revive, can revive..");
            Yodo1SDKManager.Instance.IsPlayVideoInReview = true;
            player.Revive();
            camAnchor.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, 0);
            canRevive = false;
            firstPull = false;
            endEffect.SetActive(false);
            SetState(GameState.Game);
            Yodo1SDKManager.Instance.AnalyticsData(
                StaticString.EventAnalyticsKey.click_revive,"1");
            // The latch is cleared last, once the state is Game again, so the next fall can end
            // the game again.
            isDropOut = false;
        }
    }

    /// <summary>
    /// Switches between two jump tunings: the old jump uses velocity 0.05 with a white trajectory,
    /// the new one 0.06 with a blue trajectory. The choice is stored in prefs.
    /// </summary>
    public void OldJump(bool _value)
    {
        player.oldJump = _value;
        SaveGameManager.prefsData.jump = _value;

        if (player.oldJump)
        {
            player.defaultVelocity.Value = 0.05f;
            trajectoryRenderer.material.color = Color.white;
        }
        else
        {
            player.defaultVelocity.Value = 0.06f;
            trajectoryRenderer.material.color = Color.blue;
        }
    }

    public void InfiniteRevive(bool _value)
    {
        Yodo1SDKManager.Instance.IsDebugModel = _value;
    }

    public void ShowAd()
    {
        guiEndSplash.ad = true;
    }

    /// <summary>
    /// Refreshes the banner before restarting. Without ad removal, a visible banner is hidden and
    /// shown again when ads are due; with ad removal, it is hidden.
    /// </summary>
    public void CallRestart()
    {
        if (Yodo1SDKManager.Instance.m_BannerPlay)
        {
            if (!Yodo1SDKManager.Instance.isBoughtRemoveAD())
            {
                if (Yodo1SDKManager.Instance.IsShowAD())
                {
                    // PlayingBanner is cleared by hand here, since hiding does not clear it in the
                    // code shown.
                    if (Yodo1SDKManager.Instance.PlayingBanner)
                    {
                        Yodo1SDKManager.Instance.HideBanner();
                        Yodo1SDKManager.Instance.PlayingBanner = false;
                    }

                    Yodo1SDKManager.Instance.ShowBanner();
                }
            }
            else
            {
                if (Yodo1SDKManager.Instance.PlayingBanner)
                {
                    Yodo1SDKManager.Instance.HideBanner();
                    Yodo1SDKManager.Instance.PlayingBanner = false;
                }
            }
        }

        StartCoroutine(Restart());
    }

    /// <summary>
    /// Rebuilds the level in place without reloading the scene, then starts a new run directly in
    /// Game.
    /// </summary>
    public IEnumerator Restart()
    {
        // Same five-round tutorial bookkeeping as ReloadScene, because this path skips it.
        if (playedCount < 5)
        {
            SaveGameManager.prefsData.TutorialScore_5_Rounds += furthestDistanceTravelled;
        }

        // The trajectory renderer is unparented before the planks and trunks are reset.
        player.trajectoryRenderer.transform.parent = null;
        plankManager.Restart();
        trunkManager.Restart();

        // Destroys every spawned wing, then clears the list so it holds none of the destroyed
        // objects.
        for (int i = 0; i < wingList.Count; i++)
        {
            Destroy(wingList[i]);
        }

        wingList.Clear();

        // Rerunning Start respawns the level, resets canRevive and isDropOut, and sets the state
        // to Menu. The fields below clear what Start does not touch.
        Start();
        currentScore = 0;
        furthestDistanceTravelled = 0;
        _levelProgress = 0;
        playerHeight = 0;
        guiMainMenu.gameObject.SetActive(false);
        player._dragDirection = Vector3.zero;
        // Waits one frame before entering Game, so the Menu state that Start set is replaced only
        // after the rebuild has gone through a frame.
        yield return new WaitForEndOfFrame();

        SetState(GameState.Game);

        guiPause.gameObject.SetActive(false);
        btn_puse.SetActive(true);

        if (IsComment)
        {
            GameCount++;
        }

        playedCount++;
    }

    /// <summary>
    /// Runs after a fall: input stops at once, and the death screen appears two seconds later.
    /// </summary>
    public IEnumerator EndGame()
    {
        listenForInput = false;
        endEffect.SetActive(true);
        // Zero follow speed freezes the camera, so the fall plays out on screen.
        cameraFollowSpeed.Value = 0;

        // Scaled time: if timeScale is 0 during these two seconds, the wait does not advance.
        yield return new WaitForSeconds(2);

        SetState(GameState.EndGame);
    }

    public void StopCorountines()
    {
        StopAllCoroutines();
    }

    Vector3 goalPos, smoothPos;

    private static System.Action<bool, string> bk;

    /// <summary>
    /// Closes the message pop-up and restores what was hidden for it: the end-screen buttons in
    /// EndGame, or the settings bar and unblurred view in Menu.
    /// </summary>
    public void MessagePopOk()
    {
        MessagePop.SetActive(false);
        if (gameState == GameState.EndGame)
        {
            guiEndSplash.shareButton.SetActive(true);
            guiEndSplash.restartButton.SetActive(true);
            guiEndSplash.homeButton.SetActive(true);
        }
        else if (gameState == GameState.Menu)
        {
            guiSettings.BottonBar.SetActive(true);
            Camera.main.GetComponent<PostprocessBlur>().enabled = false;
        }
    }

    /// <summary>
    /// Unity passes true when the app gains focus; losing it pauses an active run.
    /// </summary>
    public void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            if (gameState == GameState.Game)
            {
                Pause();
            }
        }
    }
}
