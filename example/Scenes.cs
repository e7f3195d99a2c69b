/*
 * Builds in code the assets, prefab templates, Resources and both scenes that the game's code
 * looks up by name. Start resets the shared state: culture, engine, SDK, save data and random
 * seed. It then has BuildAssets fill the static fields with scriptable variables and template
 * objects, and registers BuildSplash and BuildMain to build the Splash and Main scenes by name.
 * The scene builders only read what BuildAssets made and wire those same instances into their
 * components, so BuildAssets must have run before either scene is built. Small helpers create
 * objects, add components with an init callback, and hook button, toggle and field events in the
 * order given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using ScriptableVariables;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: the assets, prefabs and Resources it loads, and the Splash and
/// Main scenes its code loads by name, built in code with every field and button wired as the
/// editor would. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// BuildAssets sets these afresh on every Start. BuildMain hands the same instances to the
    /// woodpecker, the GameManager, the PlankManager and the debug widgets, so a value changed
    /// through any one of them is seen by all the others.
    /// </summary>
    public static FloatVariable maxVelocity, velocityMultiplier, defaultVelocity, fallMultiplier, minDragDistance, maxDragDistance;
    public static FloatVariable difficultyLevel, difficultyStep, maxDifficulty, plankDifficultyLevel, plankDifficultyStep, plankMaxDifficulty, cameraFollowSpeed;
    public static MinMaxVariable plankSpeed;
    public static RandomMinMaxVariable branchChance;
    public static BoolVariable showTreeGraphics;
    public static AudioMixer mixer;

    /// <summary>
    /// Templates made by BuildAssets and only read later by BuildMain. MakeTarget, MakePlank and
    /// MakePlayer fill them.
    /// </summary>
    static GameObject _initialPlank, _target, _target2, _powerTarget, _guideTarget, _wings, _trunk;
    static GameObject[] _backgrounds, _players;
    static List<PlankCollection> _plankCollections;
    static LocalisedStringData[] _messages;

    /// <summary>Starts the player afresh, its data kept in dataPath, at the Splash scene.</summary>
    public static void Start(string dataPath, int seed)
    {
        // Fixes number formatting and parsing to the invariant culture, so text such as "0.5"
        // reads the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset(dataPath);
        Yodo1U3dSDK.Reset();
        // Clears any save data left in memory by an earlier Start in the same process.
        SaveGameManager.saveData = null;
        // Seeds Unity's Random, so the same seed replays the same sequence of random values.
        UnityEngine.Random.InitState(seed);
        // Assets come before the scene registrations because BuildSplash and BuildMain read the
        // fields that BuildAssets fills.
        Engine.Build(BuildAssets);
        Engine.RegisterScene("Splash", BuildSplash);
        Engine.RegisterScene("Main", BuildMain);
        Engine.LoadScene("Splash");
    }

    // ---- helpers ----

    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // worldPositionStays false keeps the new object's local position, rotation and scale as
        // they are, so later localPosition values are relative to the parent. A null parent leaves
        // the object at the root.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        GameObject go = Make(name, parent, typeof(RectTransform));
        // An object created inactive defers the Awake of components added later until it is first
        // activated, so hidden panels get all their fields before their components wake.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        // On an active object, AddComponent runs the component's Awake and OnEnable here, before
        // init sets any field. Those methods therefore see the defaults, not the values assigned
        // below.
        T c = go.AddComponent<T>();
        if (init != null) init(c);
        return c;
    }

    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 scale, bool collider, bool trigger = false)
    {
        // A MeshRenderer is added but no mesh or material is set. The collider added below gets
        // its default unit size, so the scale alone sizes it: a scale of (8, 6, 0.2) gives an
        // 8×6×0.2 collider under an unscaled parent.
        GameObject go = Make(name, parent, typeof(MeshRenderer));
        go.transform.localPosition = position;
        go.transform.localScale = scale;
        // trigger only matters when collider is true. Without a collider, no collider is added
        // whatever trigger says.
        if (collider) Add<BoxCollider>(go, c => c.isTrigger = trigger);
        return go;
    }

    /// <summary>A button wired to its handlers, called in order.</summary>
    static Button Btn(string name, Transform parent, params UnityAction[] onClick)
    {
        Button b = Add<Button>(Ui(name, parent));
        // With no handlers, the button is made with no listeners.
        foreach (UnityAction handler in onClick) b.onClick.AddListener(handler);
        return b;
    }

    static Toggle Tog(string name, Transform parent, UnityAction<bool> onChange)
    {
        Toggle t = Add<Toggle>(Ui(name, parent));
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    static InputField Field(string name, Transform parent, UnityAction<string> onEndEdit)
    {
        InputField f = Add<InputField>(Ui(name, parent));
        f.onEndEdit.AddListener(onEndEdit);
        return f;
    }

    static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        // The Text is added to a fresh UI object created with the given active state.
        return Add<Text>(Ui(name, parent, active), t => t.text = text);
    }

    static LocalisedText LTxt(string name, Transform parent, LocalisedStringData data, bool active = true)
    {
        // The Text goes on first and the LocalisedText is added to that same object after it. A
        // null data leaves the string to be set at run time.
        GameObject go = Txt(name, parent, "", active).gameObject;
        return Add<LocalisedText>(go, l => l.localisedStringData = data);
    }

    static LocalisedStringData Str(string english, string chinese)
    {
        LocalisedStringData data = ScriptableObject.CreateInstance<LocalisedStringData>();
        // The asset's name is its English text.
        data.name = data.English = english;
        data.SimplifiedChinese = chinese;
        return data;
    }

    static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        // The asset is named as the editor would name an asset file.
        asset.name = name;
        return asset;
    }

    static FloatVariable Float(string name, float value)
    {
        FloatVariable v = Asset<FloatVariable>(name);
        v.Value = value;
        return v;
    }

    static MinMaxVariable Range(string name, float min, float max)
    {
        MinMaxVariable v = Asset<MinMaxVariable>(name);
        v.SetValue(min, max);
        return v;
    }

    static GameObject Prefab(string name, params Type[] types)
    {
        // Every template made through Prefab is parented to Engine.prefabs rather than to either
        // scene's root.
        return Make(name, Engine.prefabs, types);
    }

    // ---- assets, prefabs and Resources (made once per start, as assets are) ----

    static void BuildAssets()
    {
        // The drag range of 40 to 450 set here matches the debug slider below, whose maxValue is
        // 450 and whose listener follows maxDragDistance.
        maxVelocity = Float("Max Velocity", 30f);
        velocityMultiplier = Float("Velocity Multiplier", 0.06f);
        defaultVelocity = Float("Default Velocity", 0.06f);
        fallMultiplier = Float("Fall Multiplier", 0.2f);
        minDragDistance = Float("Min Drag Distance", 40f);
        maxDragDistance = Float("Max Drag Distance", 450f);
        difficultyLevel = Float("Difficulty Level", 1f);
        difficultyStep = Float("Difficulty Step", 1f);
        maxDifficulty = Float("Max Difficulty", 10f);
        plankDifficultyLevel = Float("Plank Difficulty Level", 1f);
        plankDifficultyStep = Float("Plank Difficulty Step", 1f);
        plankMaxDifficulty = Float("Plank Max Difficulty", 10f);
        cameraFollowSpeed = Float("Camera Follow Speed", 2.5f);
        plankSpeed = Range("Plank Speed", 0f, 0f);
        branchChance = Asset<RandomMinMaxVariable>("Branch Chance");
        // Each of the two ranges is its own MinMaxVariable asset. The debug menu has one field for
        // each of the four bounds.
        branchChance.MinRangeValue = Range("Branch Chance Min", 0f, 0.3f);
        branchChance.MaxRangeValue = Range("Branch Chance Max", 0.5f, 1f);
        showTreeGraphics = Asset<BoolVariable>("Show Tree Graphics");
        showTreeGraphics.Value = true;
        mixer = new AudioMixer { name = "Master Mixer" };

        // Target and Target2 share the TargetOuter tag and differ only in combo text "1" or "2"
        // and bonus 10 or 20. The power and guide targets have their own tags, an empty combo and
        // no bonus.
        _target = MakeTarget("Target", "TargetOuter", "1", 10);
        _target2 = MakeTarget("Target2", "TargetOuter", "2", 20);
        _powerTarget = MakeTarget("PowerTarget", "TargetPower", "", 0);
        _guideTarget = MakeTarget("GuideTarget", "TargetGuide", "", 0);

        _initialPlank = MakePlank("InitialPlank", 8f);
        GameObject graffiti = Make("Graffiti", _initialPlank.transform, typeof(Canvas));
        // y = 3 is the top edge of the 6-high board. z = -0.2 puts the canvas in front of the
        // board's face at -0.1, on the camera's side.
        graffiti.transform.localPosition = new Vector3(0f, 3f, -0.2f);
        Add<GraffitiWall>(_initialPlank, g =>
        {
            g.phrases = new[] { Str("KEEP PECKING", "继续啄"), Str("CLIMB HIGHER", "爬得更高") };
            g.randomPhrase = LTxt("Phrase", graffiti.transform, null);
            g.highScore = Ui("HighScore", graffiti.transform).transform;
            // playerScore is parented under the highScore transform, not under the canvas.
            g.playerScore = Txt("PlayerScore", g.highScore);
            g.basicTutorial = Txt("BasicTutorial", graffiti.transform, "PULL, RELEASE, TAP").transform;
        });
        _plankCollections = new List<PlankCollection>();
        // Each tier's two planks are one unit narrower than the tier before: tier 0 has widths 8
        // and 7, tier 1 has 7 and 6, and tier 2 has 6 and 5. The initial plank belongs to no
        // collection.
        for (int tier = 0; tier < 3; tier++)
        {
            PlankCollection collection = Asset<PlankCollection>("Planks Tier " + tier);
            collection.planks = new List<GameObject> { MakePlank("Plank" + tier + "A", 8f - tier), MakePlank("Plank" + tier + "B", 7f - tier) };
            _plankCollections.Add(collection);
        }

        _trunk = Prefab("Trunk");
        // The bark is 100 high, centred at y 50, so it spans y 0 to 100. This matches the
        // trunkHeight of 100 set in BuildMain, and z = 3 puts it behind the planks.
        Box("Bark", _trunk.transform, new Vector3(0f, 50f, 3f), new Vector3(2f, 100f, 2f), false);
        // Each branch is 4 wide and centred at x = ±3, so it spans 1 to 5 units out and meets the
        // edge of the 2-wide bark. The left branch sits at y 30 and the right at y 70.
        Add<Trunk>(_trunk, t => t.Branches = new[] { Box("BranchLeft", _trunk.transform, new Vector3(-3f, 30f, 3f), new Vector3(4f, 0.5f, 0.5f), false), Box("BranchRight", _trunk.transform, new Vector3(3f, 70f, 3f), new Vector3(4f, 0.5f, 0.5f), false) });

        // The wings get a trigger collider and the Wings tag.
        _wings = Box("Wings", Engine.prefabs, Vector3.zero, new Vector3(3f, 3f, 8f), true, true);
        _wings.tag = "Wings";
        _backgrounds = new[] { Box("Background Day", Engine.prefabs, Vector3.zero, new Vector3(100f, 100f, 1f), false), Box("Background Night", Engine.prefabs, Vector3.zero, new Vector3(100f, 100f, 1f), false) };
        _players = new[] { MakePlayer(), null };
        // Instantiate remaps references to objects inside the copied hierarchy, so the copy's
        // Woodpecker points at its own body, beak and effects. References to objects outside it,
        // such as the tempt, flash and peck-hole templates and the FloatVariable assets, stay
        // shared with the first bird.
        _players[1] = UnityEngine.Object.Instantiate(_players[0], Engine.prefabs);
        // The rename replaces the "(Clone)" suffix that Instantiate appends.
        _players[1].name = "Woodpecker Red";

        GameObject manager = Prefab("Yodo1SDKManager", typeof(Yodo1SDKManager));
        // The fade image starts at alpha 0, so it is fully transparent.
        Add<Splash>(manager, s => s.fade = Add<Image>(Ui("Fade", manager.transform), i => i.color = new Color(0f, 0f, 0f, 0f)));
        Engine.RegisterResource("Yodo1SDKManager", manager);
        // This Rotator is not passed to Spin, so its private vector and speed keep whatever
        // Rotator initialises them to.
        Engine.RegisterResource("SpinningAnimator", Add<Rotator>(Ui("SpinningAnimator", Engine.prefabs)).gameObject);
        GooglePop pop = Add<GooglePop>(Ui("googlePop", Engine.prefabs));
        LTxt("RateText", pop.transform, Str("ENJOYING THE GAME? RATE IT!", "喜欢这个游戏吗？给个评价吧！"));
        // The three rating buttons pass 0, 1 and 2 to CommentClick, in the order now, later,
        // never.
        Btn("RateNow", pop.transform, () => pop.CommentClick(0));
        Btn("RateLater", pop.transform, () => pop.CommentClick(1));
        Btn("RateNever", pop.transform, () => pop.CommentClick(2));
        Engine.RegisterResource("googlePop", pop.gameObject);
        // These two resources are bare controls; nothing here adds listeners to them.
        Engine.RegisterResource("InfiniteRevive", Add<Toggle>(Ui("InfiniteRevive", Engine.prefabs)).gameObject);
        Engine.RegisterResource("DeleteArchive", Add<Button>(Ui("DeleteArchive", Engine.prefabs)).gameObject);
        // The 600×800 texture matches the 600×800 sizeDelta of ShareFrame in BuildMain.
        Engine.RegisterResource("share/sharelmage", new Texture2D(600, 800) { name = "sharelmage" });
        // There is one font per language that Str fills, each under its own Fonts/ key.
        Engine.RegisterResource("Fonts/English", new Font { name = "English" });
        Engine.RegisterResource("Fonts/SimplifiedChinese", new Font { name = "SimplifiedChinese" });

        // Index 0 is the purchase message and index 1 the share message. BuildMain hands the array
        // to GameManager.Message.
        _messages = new[] { Str("PURCHASE FAILED", "购买失败"), Str("SHARE FAILED", "分享失败") };
    }

    static GameObject MakeTarget(string name, string tag, string combo, int bonus)
    {
        // A 1.5×1.5×0.2 box with a solid collider, not a trigger.
        GameObject target = Box(name, Engine.prefabs, Vector3.zero, new Vector3(1.5f, 1.5f, 0.2f), true);
        target.tag = tag;
        Add<Target>(target, t =>
        {
            t.comboText = combo;
            t.bonusValue = bonus;
        });
        return target;
    }

    /// <summary>A board 6 high whose collider the bird's ray hits, with four target markers.</summary>
    static GameObject MakePlank(string name, float width)
    {
        GameObject plank = Prefab(name);
        plank.tag = "Plank";
        Box("Board", plank.transform, Vector3.zero, new Vector3(width, 6f, 0.2f), true);
        Add<Plank>(plank, p =>
        {
            // Every plank is made with safetyPlank set, including those in the tier collections.
            p.safetyPlank = true;
            p.targets = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                p.targets[i] = Make("Marker" + i, plank.transform);
                // The markers sit at the centres of the board's four equal quarters, (2i −
                // 3)·width/8. For width 8 that gives x = −3, −1, 1, 3; for width 5 it gives
                // −1.875, −0.625, 0.625, 1.875. z = -0.3 puts them in front of the board.
                p.targets[i].transform.localPosition = new Vector3((2f * i - 3f) * width / 8f, 0f, -0.3f);
            }
        });
        return plank;
    }

    static GameObject MakePlayer()
    {
        GameObject bird = Prefab("Woodpecker", typeof(Rigidbody), typeof(AudioSource), typeof(Animator));
        bird.tag = "Player";
        // Raycasts that use Unity's default layer mask skip the Ignore Raycast layer, so a ray
        // cast from the bird does not hit its own collider.
        bird.layer = Physics.IgnoreRaycastLayer;
        // A kinematic body ignores gravity and forces and moves only when code moves it.
        bird.GetComponent<Rigidbody>().isKinematic = true;
        Add<BoxCollider>(bird);
        Transform anchor = Make("Anchor", bird.transform).transform;
        // The hierarchy runs Woodpecker, Anchor, CharacterCOM, Body. The beak, mouth bend and
        // sweat hang under Body, which has no collider.
        Transform com = Make("CharacterCOM", anchor).transform;
        Transform body = Box("Body", com, Vector3.zero, Vector3.one, false).transform;
        // The tempt and flash objects are separate templates, not children of the bird, so both
        // birds share them.
        GameObject tempt = Prefab("Tempt", typeof(SpriteRenderer), typeof(FlashController));
        GameObject flash = Prefab("PeckFlash", typeof(SpriteRenderer));
        Add<Flash>(flash);
        Add<Woodpecker>(bird, w =>
        {
            w.maxVelocity = maxVelocity;
            w.velocityMultiplier = velocityMultiplier;
            w.defaultVelocity = defaultVelocity;
            w.fallMultiplier = fallMultiplier;
            w.minDragDistance = minDragDistance;
            w.maxDragDistance = maxDragDistance;
            // The linear curve maps t to t, so 0.5 gives 0.5.
            w.rotationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            w.peckerBody = body;
            w.woodPeckerBody = body.gameObject;
            w.woodpeckerBeak = Box("Beak", body, new Vector3(0f, 0.3f, 0.5f), new Vector3(0.2f, 0.2f, 0.6f), false);
            w.mouthBend = Make("MouthBend", body);
            w.characterCOM = com.gameObject;
            w.anim = bird.GetComponent<Animator>();
            w.sweatObj = Make("Sweat", body);
            w.superParticles = Make("SuperParticles", bird.transform);
            w.finalDot = Make("FinalDot", bird.transform);
            w.teleportEffect = Make("TeleportEffect", bird.transform);
            w.wingsEffect = Make("WingsEffect", bird.transform);
            // Sweat and super particles start hidden.
            w.sweatObj.SetActive(false);
            w.superParticles.SetActive(false);
            w.temptObject = tempt;
            w.flashObject = flash;
            w.peckHolePrefab = new[] { Prefab("PeckHole", typeof(SpriteRenderer)) };
        });
        return bird;
    }

    // ---- Splash ----

    static void BuildSplash()
    {
        // A null parent puts the panel at the scene root. Agree calls Agreen and Cancel calls
        // Cancel on the same panel.
        SplashPanel panel = Add<SplashPanel>(Ui("SplashPanel", null));
        GameObject policy = Ui("Policy", panel.transform);
        panel.Policy = policy;
        panel.frame = (RectTransform)Ui("Frame", policy.transform).transform;
        Txt("PolicyTitle", policy.transform, "Privacy Policy");
        Btn("Agree", policy.transform, panel.Agreen);
        Btn("Cancel", policy.transform, panel.Cancel);
    }

    // ---- Main ----

    static void BuildMain()
    {
        // The asset and game managers are made first so the button lambdas and listeners below can
        // capture them. Their fields are filled near the end, after every object they point to
        // exists.
        AssetManager assets = Add<AssetManager>(Make("AssetManager", null));
        GameManager game = Add<GameManager>(Make("Game", null, typeof(AudioSource)));
        Add<EventSystem>(Make("EventSystem", null));
        GameObject camAnchor = Make("CamAnchor", null);
        GameObject mainCamera = Make("Main Camera", camAnchor.transform, typeof(Camera), typeof(PostprocessBlur));
        mainCamera.tag = "MainCamera";
        // With the anchor at the origin, the camera at z −28 looks toward +z. From front to back
        // it sees the player spawn at −1, the boards at 0, the trunk at 3, the background at 50
        // and the clouds and balloon at 150 to 200.
        mainCamera.transform.localPosition = new Vector3(0f, 0f, -28f);
        // The blur component starts disabled.
        mainCamera.GetComponent<PostprocessBlur>().enabled = false;

        PlankManager planks = Add<PlankManager>(Make("PlankManager", null), p =>
        {
            p._game = game;
            // The initial and secondary plank are the same template.
            p.initialPlank = p.secondaryPlank = _initialPlank;
            p.plankCollections = _plankCollections;
            p.plankCache = Make("Planks", null).transform;
            p.plankSpeed = plankSpeed;
            p.plankOffset = 20.5f;
            p.targetPrefab = _target;
            p.targetPrefab2 = _target2;
            p.powerTarget = _powerTarget;
            p.guideTarget = _guideTarget;
        });
        GameObject trunks = Make("TrunkManager", null);
        TrunkManager trunkManager = Add<TrunkManager>(trunks, t =>
        {
            t.trunkCollection = Asset<TrunkCollection>("Trunks");
            t.trunkCollection.trunkCollection = new[] { _trunk };
            t.trunkSpawn = Make("TrunkSpawn", trunks.transform).transform;
            // 100 is the bark's height in the trunk template.
            t.trunkHeight = 100f;
        });
        Tutorial tutorial = Add<Tutorial>(Make("Tutorial", null), t => t.game = game);
        LineRenderer trajectory = Add<LineRenderer>(Make("Trajectory", null));
        PullbackGuide guide = Add<PullbackGuide>(Make("PullbackGuide", null), g =>
        {
            g.manager = game;
            g.startDot = Make("StartDot", g.transform, typeof(SpriteRenderer));
            g.endDot = Make("EndDot", g.transform, typeof(SpriteRenderer));
            g.startDotLine = Make("StartDotLine", g.startDot.transform);
            g.endDotLine = Make("EndDotLine", g.endDot.transform);
            // Two positions, one for each end of the pull-back line.
            g.line = Add<LineRenderer>(g.gameObject, l => l.positionCount = 2);
            g.startColour = Color.white;
            g.pullbackColour = Color.red;
        });
        BuildScenery(game);

        Transform canvas = Ui("Canvas (GUI)", null).transform;
        Add<Canvas>(canvas.gameObject);
        // Besides the canvas, the same scaler is handed to SharePhoto below.
        CanvasScaler scaler = Add<CanvasScaler>(canvas.gameObject, s => s.referenceResolution = new Vector2(1080f, 1920f));
        Add<VersionController>(Txt("Version", canvas).gameObject, v =>
        {
            v.versionText = v.GetComponent<Text>();
            v.versionVal = "1.0";
        });
        // Both tutorial hints start hidden.
        tutorial.dragInstruction = LTxt("DragHint", canvas, Str("PULL BACK AND RELEASE", "向后拉然后松开"), false).gameObject;
        tutorial.tapInstruction = LTxt("TapHint", canvas, Str("TAP TO PECK", "点击啄住木板"), false).gameObject;

        GUIMainMenu menu = Add<GUIMainMenu>(Ui("MainMenu", canvas), m =>
        {
            LTxt("Title", m.transform, Str("PECK UP", "啄上去"));
            m.bestObj = Ui("Best", m.transform);
            LTxt("BestTitle", m.bestObj.transform, Str("BEST", "最高"));
            m.lblHighScore = Txt("BestHeight", m.bestObj.transform);
            m.btn_play = Btn("Play", m.transform, m.PlayGameButtonPressed).gameObject;
            // ButtonSound's listener is added after PlayGameButtonPressed, so on a click the game
            // handler runs first and the sound second.
            Add<ButtonSound>(m.btn_play, s => m.btn_play.GetComponent<Button>().onClick.AddListener(s.PlaySound));
            m.bottomBar = Ui("BottomBar", m.transform);
            Btn("OpenSettings", m.bottomBar.transform, game.OpenSettings);
            m.btn_leaderboard = Btn("Leaderboard", m.bottomBar.transform, game.Leaderboard);
            m.btn_ktPlay = Btn("KTPlay", m.bottomBar.transform, game.OpenKTPlay);
            // Uses the same handler as the debug menu's SwitchPlayer button.
            m.btn_SwitchRole = Btn("SwitchRole", m.bottomBar.transform, assets.SwitchPlayer);
            Btn("Debug", m.bottomBar.transform, game.ToggleDebugOptions);
        });
        GUILanguageSelect language = Add<GUILanguageSelect>(Ui("Language", canvas, false), l =>
        {
            LTxt("LanguageTitle", l.transform, Str("LANGUAGE", "语言"));
            // The two language toggles keep exactly one of them on. Turning English on calls
            // English() and clears Chinese; Chinese's handler then sees false with English on and
            // does nothing. Turning English off while Chinese is off sets English back on, which
            // calls English() again; clearing Chinese then changes nothing, so it fires no event.
            // Because each handler reads the other toggle at call time, both fields must be set
            // before any change fires.
            l.english = Tog("English", l.transform, on => { if (on) { l.English(); l.simpleChinese.isOn = false; } else if (!l.simpleChinese.isOn) l.english.isOn = true; });
            l.simpleChinese = Tog("Chinese", l.transform, on => { if (on) { l.SimpleChinese(); l.english.isOn = false; } else if (!l.english.isOn) l.simpleChinese.isOn = true; });
            Btn("CloseLanguage", l.transform, game.CloseLanguage);
        });
        GUISettings settings = Add<GUISettings>(Ui("Settings", canvas, false), s =>
        {
            LTxt("SettingsTitle", s.transform, Str("SETTINGS", "设置"));
            // The Button and its GameObject are both kept, in btn_Language and btn_language.
            s.BottonBar = Ui("SettingsBar", s.transform);
            s.audio = Tog("Mute", s.BottonBar.transform, game.MuteAudio);
            s.taptic = Tog("Taptic", s.BottonBar.transform, game.EnableTaptic);
            s.btn_Language = Btn("LanguageButton", s.BottonBar.transform, game.OpenLanguage);
            s.btn_language = s.btn_Language.gameObject;
            s.btn_removeAD = Btn("RemoveAds", s.BottonBar.transform, game.OnPurchase);
            Btn("Rate", s.BottonBar.transform, game.Rating);
            Btn("CloseSettings", s.transform, game.CloseSettings);
        });
        GUIGameInfo info = Add<GUIGameInfo>(Ui("GameInfo", canvas, false), g =>
        {
            g.lblCurrentScore = Txt("Score", g.transform, "0");
            g.lblBonusScore = LTxt("Bonus", g.transform, null, false);
            // MISS is last, at index 4.
            g._displayMessage = new[] { Str("YES!", "好！"), Str("GREAT!", "太棒了！"), Str("NICE!", "漂亮！"), Str("LETS GO!", "冲啊！"), Str("MISS!", "没啄到！") };
            g.pause = Add<Image>(Ui("Pause", g.transform));
            // The pause image is also the pause button. GameManager keeps the same object as
            // btn_puse below.
            Add<Button>(g.pause.gameObject).onClick.AddListener(game.Pause);
        });
        GUIEndSplash end = Add<GUIEndSplash>(Ui("EndSplash", canvas, false), e =>
        {
            e._game = game;
            e.lblHighScore = Txt("EndHeight", e.transform);
            e.highscoreText = LTxt("EndMessage", e.transform, null);
            e.okayMessage = new[] { Str("NOT BAD!", "还不错！") };
            e.greatMessage = new[] { Str("GREAT CLIMB!", "爬得真好！") };
            e.highMessage = new[] { Str("NEW RECORD!", "新纪录！") };
            e.reviveButton = Btn("Revive", e.transform, game.Revive).gameObject;
            // The countdown object is itself a button that calls RestartButton.
            e.timerObj = Btn("TimerObj", e.transform, game.RestartButton).gameObject;
            e.timerImage = Add<Image>(Ui("TimerFill", e.timerObj.transform));
            e.timerText = Txt("Timer", e.timerObj.transform);
            e.homeButton = Btn("Home", e.transform, game.Home).gameObject;
            // On a click, StopCorountines fires before CallRestart, in the order passed to Btn.
            // The pause screen's restart button uses the same order.
            e.restartButton = Btn("Restart", e.transform, game.StopCorountines, game.CallRestart).gameObject;
            e.shareButton = Btn("Share", e.transform, game.Share).gameObject;
        });
        GUIPauseScreen pause = Add<GUIPauseScreen>(Ui("PauseScreen", canvas, false), p =>
        {
            p._game = game;
            // PauseScreen points at the component's own object.
            p.PauseScreen = p.gameObject;
            p.timerText = Txt("PauseTimer", p.transform);
            Btn("Resume", p.transform, p.HidePause);
            Btn("PauseRestart", p.transform, game.StopCorountines, game.CallRestart);
            Btn("PauseHome", p.transform, game.Home);
        });
        GUIDebugMenu debug = Add<GUIDebugMenu>(Ui("DebugMenu", canvas, false));
        GameObject messagePop = Ui("MessagePop", canvas, false);
        GameObject adTest = Ui("AdTest", canvas, false);
        TestYodo1SDK sdkTest = Add<TestYodo1SDK>(adTest);
        Btn("TestVideo", adTest.transform, sdkTest.ShowVideo);
        Btn("TestKT", adTest.transform, sdkTest.ShowKT);
        Btn("TestAD", adTest.transform, sdkTest.ShowAD);
        Btn("TestShare", adTest.transform, sdkTest.Share);
        GameObject fps = Ui("FPSCounter", canvas, false);
        // The FPS label is a TextMesh on a UI object, not a UI Text.
        Add<FPS>(fps, f => f.lbl_fps = Add<TextMesh>(fps));
        // The share image stays active while every other panel starts hidden.
        GameObject shareObj = Add<RawImage>(Ui("ShareImage", canvas)).gameObject;
        GameObject shareFrame = Ui("ShareFrame", shareObj.transform);
        ((RectTransform)shareFrame.transform).sizeDelta = new Vector2(600f, 800f);
        // The 600×800 frame is raised 100 units inside the share image.
        shareFrame.transform.localPosition = new Vector3(0f, 100f, 0f);
        GameObject shareCamera = Make("ShareCamera", null, typeof(Camera));
        Add<SharePhoto>(shareCamera, s =>
        {
            s.camera = shareCamera.GetComponent<Camera>();
            s.text = Txt("ShareHeight", shareFrame.transform);
            s.imageFrame = (RectTransform)shareFrame.transform;
            s.imageParent = shareFrame.transform;
            s.canvasScaler = scaler;
        });

        assets.game = game;
        assets.bgCol = Asset<BackgroundCollection>("Backgrounds");
        assets.bgCol.backgroundCollection = _backgrounds;
        assets.playerCol = Asset<PlayerCollection>("Players");
        assets.playerCol.players = _players;
        // activeBackground and activePlayer start as empty scene objects.
        assets.activeBackground = Make("Background Placeholder", null);
        assets.activePlayer = Make("Player Placeholder", null);
        assets.playerSpawnLocation = Make("PlayerSpawn", null).transform;
        assets.playerSpawnLocation.position = new Vector3(0f, 0f, -1f);
        assets.backgroundSpawnLocation = Make("BackgroundSpawn", null).transform;
        assets.backgroundSpawnLocation.position = new Vector3(0f, 0f, 50f);

        game.difficultyLevel = difficultyLevel;
        game.difficultyStep = difficultyStep;
        game.MaxDifficulty = maxDifficulty;
        game.difficultyCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        game.difficultyHeightStep = 80;
        game.plankDifficultyLevel = plankDifficultyLevel;
        game.plankDifficultyStep = plankDifficultyStep;
        game.plankMaxDifficulty = plankMaxDifficulty;
        game.difficultyPlankStep = 80;
        game.plankDifficultyCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        game.cameraFollowSpeed = cameraFollowSpeed;
        game.camAnchor = camAnchor;
        // The group points at the mixer made in BuildAssets.
        game.mixer = new AudioMixerGroup { name = "Master", audioMixer = mixer };
        game.sfxTargetHit = new AudioClip { name = "TargetHit" };
        // A 20-wide thin bar, hidden until shown.
        game.bestHeightGraphic = Add<HeightLine>(Box("BestHeightLine", null, Vector3.zero, new Vector3(20f, 0.1f, 0.1f), false)).gameObject;
        game.bestHeightGraphic.SetActive(false);
        game.guiMainMenu = menu;
        game.guiSettings = settings;
        game.guiGameInfo = info;
        game.guiEndSplash = end;
        game.guiPause = pause;
        game.guiLanguage = language;
        game.guiDebugMenu = debug;
        game.adTest = adTest;
        game.pullbackGuide = guide;
        game.trajectoryRenderer = trajectory;
        // Spin sets the rotator to 90 degrees a second about z, one full turn every 4 seconds.
        game.teleportEffect = Add<Rotator>(Make("TeleportSpin", null), r => Spin(r, Vector3.forward, 90f));
        game.wingObject = _wings;
        game.plankManager = planks;
        game.trunkManager = trunkManager;
        game.assetsManager = assets;
        game.MessagePop = messagePop;
        game.MessagePopTxt = LTxt("MessageText", messagePop.transform, null);
        Btn("MessageOk", messagePop.transform, game.MessagePopOk);
        game.Message = _messages;
        game.showTreeGraphics = showTreeGraphics;
        game.fpsCounter = fps;
        game.btn_puse = info.pause.gameObject;
        // The portal starts at zero scale and hidden.
        game.portalObj = Box("Portal", null, Vector3.zero, Vector3.zero, false);
        game.portalObj.SetActive(false);
        game.endEffect = Make("EndEffect", null);
        game.endEffect.SetActive(false);
        game.shareCamera = shareCamera;
        game.shareObj = shareObj;
        // Runs last, once the GameManager has all its fields.
        BuildDebugMenu(debug.transform, game, assets);
    }

    static void BuildDebugMenu(Transform debug, GameManager game, AssetManager assets)
    {
        Ui("DebugContent", debug);
        game.lblDifficulty = Txt("Difficulty", debug);
        Btn("CloseDebug", debug, game.ToggleDebugOptions);
        Tog("FPSToggle", debug, game.FPSToggle);
        Tog("AdTestToggle", debug, game.ShowAd);
        Tog("OldJumpToggle", debug, game.OldJump);
        // The bool is ignored, so every change in either direction calls AutoScrollSwitch once.
        // game.player is read at click time, not now.
        Tog("AutoScrollToggle", debug, on => game.player.AutoScrollSwitch());
        Btn("SwitchBG", debug, assets.SwitchBG);
        Btn("SwitchPlayer", debug, assets.SwitchPlayer);
        Btn("DeleteData", debug, game.DeleteData);
        // cameraFollowSpeed is the same asset given to GameManager.cameraFollowSpeed, so the
        // field's edits go to that shared variable.
        UpdatableFloatVariable follow = Add<UpdatableFloatVariable>(Ui("CameraSpeed", debug), u => u.floatVariable = cameraFollowSpeed);
        Field("CameraSpeedField", follow.transform, follow.OnValueUpdated);
        UpdatableBoolVariable trees = Add<UpdatableBoolVariable>(Ui("ShowTrees", debug), u => u.boolVariable = showTreeGraphics);
        Tog("ShowTreesToggle", trees.transform, trees.OnValueUpdated);
        UpdatableMinMaxVariable speed = Add<UpdatableMinMaxVariable>(Ui("PlankSpeed", debug), u => u.minMaxVariable = plankSpeed);
        Field("PlankSpeedMin", speed.transform, speed.OnMinValueUpdated);
        Field("PlankSpeedMax", speed.transform, speed.OnMaxValueUpdated);
        UpdatableRandomMinMaxVariable branch = Add<UpdatableRandomMinMaxVariable>(Ui("BranchChance", debug), u => u.randomMinMaxVariable = branchChance);
        // The four fields cover the lower and upper bound of MinRangeValue, then of MaxRangeValue.
        Field("BranchMinMin", branch.transform, branch.OnMinRangeMinValueUpdated);
        Field("BranchMinMax", branch.transform, branch.OnMinRangeMaxValueUpdated);
        Field("BranchMaxMin", branch.transform, branch.OnMaxRangeMinValueUpdated);
        Field("BranchMaxMax", branch.transform, branch.OnMaxRangeMaxValueUpdated);
        GameObject slider = Ui("Slider (Min Drag Distance)", debug);
        Txt("SliderLabel", slider.transform);
        Add<ScriptableSlider>(slider, s =>
        {
            s.floatVariable = minDragDistance;
            s.wholeNumbers = true;
            // maxValue equals maxDragDistance's starting value of 450. The listener added below is
            // set to follow that variable with listenMax.
            s.maxValue = 450f;
            // The slider's own value changes are routed into its OnUpdateValue, which is given
            // minDragDistance.
            s.onValueChanged.AddListener(s.OnUpdateValue);
        });
        Add<ScriptableSliderListener>(slider, l =>
        {
            l.floatVariable = maxDragDistance;
            l.listenMax = true;
        });
    }

    static void BuildScenery(GameManager game)
    {
        // The hoop is a trigger under the Game object. Its centre height of 30 equals the _yOffset
        // set here.
        Add<Hoops>(Box("Hoop", game.transform, new Vector3(0f, 30f, -4f), new Vector3(2f, 2f, 8f), true, true), h =>
        {
            h.speed = 4f;
            h._yOffset = 30f;
            h.scrollingTargets = true;
        });
        Add<BackgroundController>(Make("BackgroundController", null), b =>
        {
            // clouds gets an empty array; the CloudFlow below holds the clouds.
            b.clouds = new GameObject[0];
            b.birds = Pool("Bird", b.transform, 2, false);
            b.lowObject = Pool("Hill", b.transform, 2, false);
            // Only the airship and satellite pools rotate; the bird and hill pools do not.
            b.midObject = Pool("Airship", b.transform, 2, true);
            b.highObject = Pool("Satellite", b.transform, 2, true);
        });
        GameObject flow = Make("CloudFlow", null);
        Add<CloudFlow>(flow, c => c.Cloulds = new[] { Box("Cloud1", flow.transform, new Vector3(100f, 40f, 150f), new Vector3(20f, 8f, 1f), false), Box("Cloud2", flow.transform, new Vector3(150f, 90f, 180f), new Vector3(30f, 10f, 1f), false) });
        Add<HotairBaloon>(Box("HotairBaloon", null, new Vector3(150f, 40f, 200f), new Vector3(6f, 8f, 6f), false));
        Add<AudioManager>(Make("AudioManager", null));
    }

    /// <summary>The inspector's values for a Rotator's private fields: speed degrees a second about vector.</summary>
    static void Spin(Rotator rotator, Vector3 vector, float speed)
    {
        // GetField returns null if Rotator has no private instance field of that name, and
        // SetValue on that null then throws NullReferenceException. Renaming either field in
        // Rotator breaks this method.
        typeof(Rotator).GetField("vector", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rotator, vector);
        typeof(Rotator).GetField("speed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rotator, speed);
    }

    static GameObject[] Pool(string name, Transform parent, int count, bool rotate)
    {
        GameObject[] pool = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Objects are named by their index, for example Bird0 and Bird1. Each is a 5×5×1 box
            // with no collider and starts inactive.
            pool[i] = Box(name + i, parent, Vector3.zero, new Vector3(5f, 5f, 1f), false);
            Add<BackgroundObject>(pool[i], o => o.rotate = rotate);
            pool[i].SetActive(false);
        }
        return pool;
    }
}
