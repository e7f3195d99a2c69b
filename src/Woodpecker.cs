/*
 * Drives the player bird: it reads touch or mouse input, sticks to planks through a forward
 * raycast, launches with an impulse opposite to the drag, and adds its own gravity every frame.
 * Start registers three input callbacks. OnTouchDown and OnTouchUp try Attach on a quick tap while
 * the bird is flying, and OnTouchUp starts the Detach coroutine after a long enough pull. Attach
 * sets the shared state (_attachedPlank, a kinematic body, the plank as parent) that Detach
 * undoes, and the tag of the surface it hits chooses between a bonus popup, a portal teleport or a
 * longer aim preview. Wings pickups and power targets block input and attaching, detach, tween the
 * bird to the newest plank and call Attach again there.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using ScriptableVariables;
using InputEventNS;
using NaughtyAttributes;

public class Woodpecker : MonoBehaviour
{
    [Header("Physic Properties")]
    public FloatVariable maxVelocity;
    /// <summary>
    /// Converts the drag vector into the launch impulse. Attach resets it to defaultVelocity, and
    /// Detach sets it to 1x or 1.2x that value. The LateUpdate preview reads the same value.
    /// </summary>
    public FloatVariable velocityMultiplier;
    public FloatVariable defaultVelocity;
    /// <summary>
    /// Scales the extra gravity added in LateUpdate and the acceleration used by DrawTrajectory.
    /// </summary>
    public FloatVariable fallMultiplier;
    private Rigidbody _rigidbody;
    /// <summary>
    /// Result of the last Attach raycast. ResolveParent reads it later, so it must follow a
    /// successful hit.
    /// </summary>
    private RaycastHit _hit;
    /// <summary>
    /// Set on press and release to whether the bird is attached at that moment. A release only
    /// launches or straightens the bird when this is true.
    /// </summary>
    private bool _canPull;
    float wingMultiplier;

    [Header("Control")]
    public FloatVariable minDragDistance;
    /// <summary>
    /// Upper bound for the drag length while attached, in pointer units. Start overwrites the
    /// shared value with 450.
    /// </summary>
    public FloatVariable maxDragDistance;
    private bool _boosting;
    public bool superJump = false;
    public GameObject superParticles;
    /// <summary>
    /// Tilt at full pull, in degrees. It is divided by 10 before it is applied.
    /// </summary>
    public int maxRotationAngle = -45;
    private float jumpMultiplier = 0f;

    public bool _teleporting;
    /// <summary>
    /// Counts landings since a guide target. TargetGuide sets it to 1 and plain landings raise it,
    /// so the super jump ends on the third landing after the guide. Guide to plain gives 2, then 3,
    /// then a reset.
    /// </summary>
    private int guideJumpCount;
    private const int GUIDE_JUMP_COUNT_MAX = 3;

    /// <summary>
    /// Seconds spent in Game state before the first pull. Each time it passes _temptTime (5 s), a
    /// punch and a temptation effect play and it restarts.
    /// </summary>
    private float _temptTimer = 0f;
    private float _temptTime = 5f;

    private bool vibrateOnce = false;

    /// <summary>
    /// Starting time scale passed to tutorial.ScaleTime when ReturnToNormal runs.
    /// </summary>
    public float currentTimeSpeed;
    public Tutorial tutorial;

    /// <summary>
    /// These three flags make each tutorial analytics event fire at most once per component. Later
    /// occurrences report the ordinary event key instead.
    /// </summary>
    private bool tutorialDraged;
    private bool tutorialReleased;
    private bool tutorialCatchBoard;

    public GameObject mouthBend;

    [Header("Graphics")]
    public GameObject woodpeckerBeak;
    public GameObject woodPeckerBody;
    public AnimationCurve rotationCurve;
    public GameObject[] peckHolePrefab;
    public GameObject flashObject;
    public GameObject temptObject;
    public GameObject teleportEffect;
    public GameObject wingsEffect;
    public LineRenderer trajectoryRenderer;
    public GameObject finalDot;
    /// <summary>
    /// Arc length covered by one preview segment. The time step per segment is this divided by the
    /// current simulated speed.
    /// </summary>
    private float _lineSegmentScale = 1f;
    /// <summary>
    /// When true, pressing or dragging while attached shows the preview line and releasing hides
    /// it.
    /// </summary>
    public bool _showSuperGuide = false;
    public GameObject sweatObj;
    /// <summary>
    /// Allows the sweat emote once per attachment. The trembling zone clears it and Detach sets it
    /// back.
    /// </summary>
    public bool emote;
    public Animator anim;
    /// <summary>
    /// Raised when a pull reaches the trembling zone. Only then can Detach pick a random flip
    /// animation.
    /// </summary>
    private bool fullPull;
    public GameObject characterCOM;

    private Vector3 previousPos;
    private Vector3 currentPos;

    /// <summary>
    /// Second Transform from GetComponentsInChildren, since index 0 is this object itself. It is
    /// tilted toward the pull and punched for feedback, so it depends on the child order in the
    /// hierarchy.
    /// </summary>
    private Transform _anchor;

    [Header("Audio")]
    public AudioClip sfxPeck;
    public AudioClip sfxPull;
    public AudioClip sfxJump;
    public AudioClip sfxStick;
    public AudioClip sfxWoosh;
    public AudioClip sfxTeleport;
    public AudioClip sfxSuperGuide;
    public AudioClip sfxRevive;
    public AudioClip sfxDeath;
    private AudioSource _source;
    /// <summary>
    /// Lets the pull sound play once per press.
    /// </summary>
    private bool _canPlayPullSfx;

    /// <summary>
    /// Plank currently held. Being non-null is what makes Attached true.
    /// </summary>
    private GameObject _attachedPlank;
    /// <summary>
    /// Plank left by the last Detach. It is used to shrink that plank's targets, to find the plank
    /// a miss was aimed at, and as the revive spot.
    /// </summary>
    private GameObject _previousAttachedPlank;
    public InputHandler _inputHandler;
    /// <summary>
    /// Number of pointer samples the input handler is asked to keep. The tap checks read the time
    /// of positions[0].
    /// </summary>
    private const int EVENT_HISTORY_LENGTH = 3;
    private Vector3 _touchDownPosition;
    /// <summary>
    /// Pointer offset from the press position. While attached it is clamped to maxDragDistance, and
    /// the launch impulse and the preview both use its negative.
    /// </summary>
    public Vector3 _dragDirection;
    private float _storedDrag;

    private bool _canAttach = true;
    /// <summary>
    /// When false, Attach does nothing useful and wings pickups are ignored. A missed Attach clears
    /// it, and the teleport, wing boost and revive routines set it back.
    /// </summary>
    public bool CanAttach
    {
        get
        {
            return _canAttach;
        }

        private set
        {
            _canAttach = value;
        }
    }

    public bool Boosting
    {
        get
        {
            return _boosting;
        }
    }

    /// <summary>
    /// The bird counts as attached exactly while it holds a plank reference. Detach clears the
    /// reference and Attach sets it.
    /// </summary>
    public bool Attached
    {
        get
        {
            return _attachedPlank != null ? true : false;
        }
    }

    public GameObject previousAttachedPlank
    {
        get
        {
            return _previousAttachedPlank;
        }

        private set
        {
            _previousAttachedPlank = value;
        }
    }

    /// <summary>
    /// Found through the GameObject named "Game" in Awake, so that object must exist when this
    /// component wakes.
    /// </summary>
    private GameManager _gameManager;

    /// <summary>
    /// Number of points in the preview line: 20 normally, 30 after a guide target.
    /// </summary>
    public float segments;
    public Transform peckerBody;
    public GameObject selected;
    public bool hover = false;
    /// <summary>
    /// World position at the last landing. MoveToPosition puts the bird back here on revive.
    /// </summary>
    public Vector3 lastAttachedPos;
    /// <summary>
    /// Raised by each successful landing in Attach. It drives the early praise messages and the
    /// tutorial steps in ShowTutorial.
    /// </summary>
    public int jumpCount = 0;

    /// <summary>
    /// Jump setting loaded from saved prefs in Start. While false and not in a super jump, the
    /// preview is tinted blue.
    /// </summary>
    public bool oldJump;
    private float _levelProgress;

    /// <summary>
    /// Caches references that the input and physics code uses without null checks, and registers
    /// this bird with the pullback guide.
    /// </summary>
    void Awake()
    {
        _gameManager = GameObject.Find("Game").GetComponent<GameManager>();
        _rigidbody = GetComponent<Rigidbody>();
        _anchor = GetComponentsInChildren<Transform>()[1];
        _source = GetComponent<AudioSource>();
        trajectoryRenderer = _gameManager.trajectoryRenderer;
        tutorial = FindObjectOfType<Tutorial>();
        _gameManager.pullbackGuide.player = this;
        resetPos = transform.position;
        emote = true;
    }

    void Start()
    {
        // The callbacks registered here are removed again in OnDisable.
        _inputHandler = InputEvent.AddListenerTouchOrMouse(OnTouchDown, OnTouchDrag, OnTouchUp, EVENT_HISTORY_LENGTH);
        _canPull = true;
        segments = 20f;
        maxDragDistance.Value = 450f;

        oldJump = SaveGameManager.prefsData.jump;
    }

    void OnEnable()
    {

    }

    public void OnDisable()
    {
        InputEvent.RemoveListener(_inputHandler);
    }

    [Section("Debug")]
    public bool autoScroll = false;
    void LateUpdate()
    {
        // In the menu, the idle timer triggers MenuAnimate every 10 seconds.
        if (_gameManager.gameState == GameManager.GameState.Menu)
        {
            timer += 1f * Time.deltaTime;
            if (timer > 10f)
            {
                MenuAnimate();
                timer = 0f;
            }
        }

        //Attachment tempting
        if (!_gameManager.firstPull && _gameManager.gameState == GameManager.GameState.Game)
        {
            // Tempting only runs in Game state before the first pull. It parents the effect to the
            // held plank so the effect moves with it.
            _temptTimer += 1f * Time.deltaTime;
            if (_temptTimer > _temptTime)
            {
                //Play punch animation and spawn temptation vfx
                iTween.PunchScale(_anchor.gameObject, iTween.Hash("x", -0.35f, "y", -0.35f, "time", 0.65f));
                GameObject _temptTargetObj = Instantiate(temptObject, transform.position, Quaternion.identity);
                _temptTargetObj.transform.SetParent(_attachedPlank.transform, true);
                _temptTimer = 0f;
            }
        }

        // While teleporting or wing boosting, velocity is zeroed each frame so gravity does not
        // fight the position tween.
        if (_teleporting)
        {
            _rigidbody.velocity = Vector3.zero;
        }
        else if (_boosting && !Attached)
        {
            // While boosting in flight, the gravity added is fallMultiplier - 1 times the normal
            // amount. x is zeroed and y is scaled by wingMultiplier, and the position is pulled
            // toward x = 0.
            _rigidbody.velocity -= Vector3.up * Physics.gravity.y * (fallMultiplier.Value - 1) * Time.deltaTime;
            _rigidbody.velocity = new Vector3(0f, _rigidbody.velocity.y * wingMultiplier, _rigidbody.velocity.z);


            Vector3 _newSelfPosition = new Vector3(0f, transform.position.y, transform.position.z);
            transform.position = Vector3.Slerp(transform.position, _newSelfPosition, 10 * Time.deltaTime);
        }
        else
        {
            // Extra gravity on top of the physics step. For example, with g.y = -9.81,
            // fallMultiplier 2 and a 0.02 s frame, y velocity drops by about 0.39 each frame.
            _rigidbody.velocity += Vector3.up * Physics.gravity.y * fallMultiplier.Value * Time.deltaTime;
        }

        if (trajectoryRenderer.gameObject.activeSelf && !_teleporting && !_boosting)
        {
            // The preview uses the same formula as the launch impulse in Detach: the reverse of
            // the drag times velocityMultiplier.
            DrawTrajectory(-_dragDirection * velocityMultiplier.Value);
        }

        // Clamping last means no branch above, boosting included, can push the speed beyond
        // maxVelocity.
        _rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity, maxVelocity.Value);
        // The selected UI object and the hover flag are cached here. OnTouchUp ignores releases
        // while something is selected, and OnTouchDown ignores presses over UI.
        selected = EventSystem.current.currentSelectedGameObject;
        hover = EventSystem.current.IsPointerOverGameObject();


        if (autoScroll)
        {
            AutoScroll();
        }

        currentPos = this.transform.position;
    }

    public void OnTouchDown(InputHandler _input)
    {
        // Presses over UI or while the game manager is not listening are dropped before any state
        // changes.
        if (!hover && _gameManager.listenForInput)
        {
            if (!enabled) return;

            InputHandlerPointer _pointerInput = (InputHandlerPointer)_input;

            _touchDownPosition = _pointerInput.currentPosition;
            _dragDirection = Vector3.zero;

            // Stops any trembling tween left over from a previous full pull.
            iTween.Stop(peckerBody.gameObject);

            _canPlayPullSfx = true;

            // Records whether this press started while holding a plank. Drag tilting and release
            // launching depend on it.
            _canPull = Attached ? true : false;

            if (Attached && _showSuperGuide)
            {
                trajectoryRenderer.gameObject.SetActive(true);
            }

            // A press while flying counts as a peck only if the first stored pointer sample is
            // under 0.25 s old. On success the body scale returns to 1.
            if (!Attached && !_boosting && Time.time - _pointerInput.positions[0].time < 0.25f)
            {
                if (Attach(true))
                {
                    iTween.ScaleTo(peckerBody.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.1f, "easetype", iTween.EaseType.linear));
                }
            }
        }
    }

    /// <summary>
    /// Seconds of menu idling, counted in LateUpdate.
    /// </summary>
    private float timer = 0f;
    public void OnTouchDrag(InputHandler _input)
    {
        if (_gameManager.listenForInput)
        {
            if (!enabled) return;

            // The first drag event of a gesture sends one analytics event. OnTouchUp clears
            // b_DragBegin so the next gesture reports again.
            if (!b_DragBegin)
            {
                b_DragBegin = true;
                if (_gameManager.gameState == GameManager.GameState.Game && _gameManager.playedCount == 0 && !tutorialDraged)
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAnalyticsKey.tutorial_drag_character, "1");
                    tutorialDraged = true;
                }
                else
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.drag_character, "1");
                }
            }

            InputHandlerPointer _pointerInput = (InputHandlerPointer)_input;

            // Measured from the press position, not from the last frame, so it is the total pull.
            _dragDirection = _pointerInput.currentPosition - _touchDownPosition;

            if (Attached)
            {
                //PullStretch
                _dragDirection = Vector3.ClampMagnitude(_dragDirection, maxDragDistance.Value);

                // Reverse of the unclamped drag. Its angle in radians gives the direction the bird
                // turns toward.
                Vector3 _direction = _touchDownPosition - _pointerInput.currentPosition;
                float _rot = Mathf.Atan2(_direction.y, _direction.x);

                // Drag length mapped to 0..1 over 0..maxDragDistance, then shaped by
                // rotationCurve. For example, a 225 drag with a 450 maximum feeds 0.5 into the
                // curve. With a linear curve and -45 that gives -22.5, applied as -2.25 degrees.
                float _percentage = rotationCurve.Evaluate(Mathf.InverseLerp(0f, maxDragDistance.Value, _dragDirection.magnitude));
                float _playerRotation = Mathf.Lerp(0, maxRotationAngle, _percentage);

                // Tiny drags below a tenth of minDragDistance leave the bird untilted, so a tap
                // does not jitter it.
                if (_dragDirection.magnitude > minDragDistance.Value / 10)
                {
                    _anchor.localRotation = Quaternion.AngleAxis(_playerRotation / 10, Vector3.right);
                    // The -90 aligns the bird's up axis with the pull-back direction.
                    _anchor.transform.Rotate(Vector3.forward * (Mathf.Rad2Deg * _rot + -90), Space.World);

                    //Pull animation
                    float _pullPercent = Mathf.Min(maxDragDistance.Value - minDragDistance.Value, _dragDirection.magnitude) / (maxDragDistance.Value - minDragDistance.Value);
                    anim.SetFloat("PullPercent", _pullPercent);
                }

                if (_showSuperGuide)
                {
                    trajectoryRenderer.gameObject.SetActive(true);
                }

                // Within 20 pixels of the maximum, the body starts trembling and the sweat emote
                // shows. The emote plays once per attachment and is re-armed in Detach.
                if (_dragDirection.magnitude > maxDragDistance.Value - 20f)
                {
                    iTween.ScaleTo(peckerBody.gameObject, iTween.Hash("x", 1f, "y", 1.02f, "z", 1.02f, "time", 0.05f, "easetype", iTween.EaseType.linear, "LoopType", iTween.LoopType.pingPong));
                    if (sweatObj != null)
                    {
                        if (emote)
                        {
                            fullPull = true;
                            emote = false;
                            sweatObj.SetActive(true);
                        }
                    }

                    if (_gameManager.isTapticEnabled)
                    {
                        if (vibrateOnce)
                        {
                            vibrateOnce = false;
                        }
                    }
                }
                else
                {
                    // Below the trembling zone, the body returns to normal scale and vibrateOnce
                    // is re-armed.
                    iTween.Stop(peckerBody.gameObject);
                    peckerBody.transform.localScale = Vector3.one;
                    vibrateOnce = true;
                }
            }

            // The pull sound plays once per press, when the drag first exceeds minDragDistance.
            if (_canPlayPullSfx && _dragDirection.magnitude > minDragDistance.Value)
            {
                PlaySoundEffect(sfxPull, 1f);
                _canPlayPullSfx = false;
            }
        }
    }

    public void OnTouchUp(InputHandler _input)
    {
        if (selected == null && _gameManager.listenForInput)
        {
            // Releases are ignored while the camera is in follow mode.
            if (!enabled || _gameManager.followCam)
            {
                return;
            }

            if (b_DragBegin)
            {
                b_DragBegin = false;
                if (_gameManager.gameState == GameManager.GameState.Game && _gameManager.playedCount == 0 && !tutorialReleased)
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAnalyticsKey.tutorial_release_character, "1");
                    tutorialReleased = true;
                }
                else
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.release_character, "1");
                }
            }

            InputHandlerPointer _pointerInput = (InputHandlerPointer)_input;

            // Evaluated before the tap attach below, so a tap that only now attaches does not also
            // launch in the same release.
            _canPull = Attached ? true : false;

            anim.SetFloat("PullPercent", 0f);
            sweatObj.SetActive(false);
            //If we re let go and no attachment, try initial attachment
            if (!Attached && !_boosting && !_teleporting && Time.time - _pointerInput.positions[0].time < 0.25f)
            {
                Attach(true);
            }

            if (_canPull)
            {
                // A long enough pull launches through the Detach coroutine. A shorter one only
                // turns the anchor back upright.
                if (Attached && _dragDirection.magnitude > minDragDistance.Value)
                {
                    _storedDrag = _dragDirection.magnitude;
                    StartCoroutine(Detach(true));
                }
                else
                {
                    iTween.RotateTo(_anchor.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));
                }
            }

            if (_showSuperGuide)
            {
                trajectoryRenderer.gameObject.SetActive(false);
            }

            // Whatever happened, the trembling tween stops and the body scale returns to 1.
            iTween.Stop(peckerBody.gameObject);
            peckerBody.transform.localScale = Vector3.one;

        }
    }

    /// <summary>
    /// Casts 100 units along +z from 2 units behind the bird. A hit counts if its parent is tagged
    /// Plank or its own tag contains "Target". On success it returns true and leaves the bird
    /// kinematic and parented to the plank. Otherwise it handles the miss and returns false.
    /// </summary>
    public bool Attach(bool _showMisses)
    {
        if (CanAttach && Physics.Raycast(transform.position + Vector3.back * 2f, Vector3.forward, out _hit, 100f))
        {
            if (_hit.transform.parent.gameObject.tag == "Plank" || _hit.transform.gameObject.tag.Contains("Target"))
            {   
                if (_attachedPlank == null)
                {
                    // jumpCount is raised later in this method, so case 1 shows on the second
                    // landing. Only players with a high score under 50 see these messages.
                    if (_gameManager.highScore < 50)
                    {
                        switch (jumpCount)
                        {
                            case 1:
                                _gameManager.guiGameInfo.DisplayMessage("YES!");
                                break;
                            case 2:
                                _gameManager.guiGameInfo.DisplayMessage("GREAT!");
                                break;
                            case 3:
                                _gameManager.guiGameInfo.DisplayMessage("NICE!");
                                break;
                            case 4:
                                _gameManager.guiGameInfo.DisplayMessage("LETS GO!");
                                break;
                            default:
                                break;
                        }
                    }
                    iTween.PunchScale(_anchor.gameObject, iTween.Hash("x", -0.2f, "y", -0.2f, "time", 0.3f));

                    //Trigger plank land animation
                    anim.SetTrigger("PinPlank");
                    // Camera follow speed on landing. ReturnToNormal below may lower it to 1.5 for
                    // tutorial landings because it runs after this.
                    _gameManager.cameraFollowSpeed.Value = 2.5f;

                    // Every landing restores the normal launch strength. Detach then scales it
                    // again for super jumps.
                    velocityMultiplier.Value = defaultVelocity.Value;

                    // Default holder is the hit collider's parent. Target hits replace it through
                    // ResolveParent with the Plank above the target.
                    _attachedPlank = _hit.transform.parent.gameObject;
                    // Kinematic keeps gravity and the LateUpdate velocity changes from moving the
                    // bird off the plank.
                    _rigidbody.isKinematic = true;
                    jumpCount++;

                    // Landing during tutorial slow motion restores time, blocks input and shows
                    // the drag hint.
                    if (tutorial.slowTime)
                    {
                        ReturnToNormal();
                        tutorial.TapInfo(false);
                        _gameManager.listenForInput = false;
                        StartCoroutine(tutorial.ShowDrag(true, 0.6f));
                        Time.timeScale = 1f;
                    }

                    tutorial.TapInfo(false);

                    // The hit collider's own tag chooses the bonus: outer ring popup, power
                    // teleport, aim guide, or a plain plank.
                    switch (_hit.transform.gameObject.tag)
                    {
                        case "TargetOuter":
                            Target _targetScript = _hit.transform.gameObject.GetComponentInParent<Target>();
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.GetLandKey(_targetScript.comboText), "1");

                            ResolveParent();

                            _gameManager.ShowPopUp(0, _targetScript.bonusValue, "NICE!");
                            break;
                        case "TargetPower":
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.land_magic, "1");
                            if (!SaveGameManager.prefsData.firstMagicSession)
                            {
                                AnalyticsFirstTargets("TargetPower");
                                SaveGameManager.prefsData.firstMagicSession = true;
                            }
                            ResolveParent();
                            _gameManager.ShowPopUp(0, 0, string.Empty);
                            StartCoroutine(DoTeleport());
                            break;
                        case "TargetGuide":
                            // ResolveParent raises guideJumpCount, but it is set back to 1 just
                            // below, so a guide landing always starts a fresh three-jump super
                            // streak.
                            ResolveParent();
                            segments = 30f;
                            StartCoroutine(DoShowTrajectory());
                            trajectoryRenderer.material.color = Color.red;
                            guideJumpCount = 1;
                            PlaySoundEffect(sfxSuperGuide, 1f);
                            superJump = true;
                            superParticles.SetActive(true);
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.land_aim, "1");
                            if (!SaveGameManager.prefsData.firstAimSession)
                            {
                                AnalyticsFirstTargets("TargetGuide");
                                SaveGameManager.prefsData.firstAimSession = true;
                            }
                            break;
                        default:
                            // Plain landing: the super jump continues until guideJumpCount reaches
                            // GUIDE_JUMP_COUNT_MAX, then the preview, flag and particles go back
                            // to normal.
                            if (guideJumpCount < GUIDE_JUMP_COUNT_MAX)
                            {
                                guideJumpCount++;

                            }
                            else
                            {
                                segments = 20f;
                                trajectoryRenderer.material.color = Color.white;
                                superJump = false;
                                superParticles.SetActive(false);
                            }
                            // The preview line's transform is moved to the bird and parented to
                            // the plank so it rides along with it.
                            trajectoryRenderer.transform.position = transform.position;
                            trajectoryRenderer.transform.SetParent(_attachedPlank.transform, true);
                            break;
                    }
                    StartCoroutine(DoShowTrajectory());
                    // Parenting keeps the bird on the plank as it moves, and lastAttachedPos
                    // records the spot for revive.
                    transform.SetParent(_attachedPlank.transform, true);
                    lastAttachedPos = transform.position;
                    // A random hole prefab with a random roll is placed slightly toward -z, 0.026
                    // units, with the flash at 0.027, so both sit on the plank's near face.
                    int _randomHoleIndex = UnityEngine.Random.Range(0, peckHolePrefab.Length);

                    GameObject _peckHoleObj = Instantiate(peckHolePrefab[_randomHoleIndex], transform.position + Vector3.back * 0.026f, Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward));
                    _peckHoleObj.transform.SetParent(_attachedPlank.transform, true);

                    GameObject _flashFX = Instantiate(flashObject, transform.position + Vector3.back * 0.027f, Quaternion.identity);
                    _flashFX.transform.SetParent(_attachedPlank.transform, true);

                    PlaySoundEffect(sfxStick, 1f);

                    //Tween beak into plank
                    iTween.MoveTo(woodpeckerBeak, iTween.Hash("z", 0.0f, "isLocal", true, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));
                    iTween.ScaleTo(woodpeckerBeak, iTween.Hash("y", 1.15, "isLocal", true, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));

                    // Landing on a different plank shrinks every active target left on the plank
                    // the bird jumped from.
                    if (_previousAttachedPlank != null && _attachedPlank != _previousAttachedPlank)
                    {
                        Plank _previousPlankScript = _previousAttachedPlank.GetComponent<Plank>();
                        foreach (GameObject target in _previousPlankScript.activeTargets)
                        {
                            Target _targetScript = target.GetComponent<Target>();
                            _targetScript.Shrink();
                        }
                    }

                    if (_gameManager.gameState == GameManager.GameState.Game && _gameManager.playedCount == 0 && !tutorialCatchBoard)
                    {
                        Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAnalyticsKey.tutorial_click_board_success, "1");
                        tutorialCatchBoard = true;
                    }
                    else
                    {
                        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_board_success, "1");
                    }
                    return true;
                }
            }
        }

        // The miss feedback only plays for player pecks. Teleport and revive call Attach(false)
        // and skip it.
        if (CanAttach && _showMisses)
        {
            //Trigger missed peck animation
            mouthBend.SetActive(false);
            if (UnityEngine.Random.value > 0.5f)
            {
                anim.SetTrigger("Falling1");
            }
            else
            {
                anim.SetTrigger("Falling2");
            }


            PlaySoundEffect(sfxPeck, 15f);
            _gameManager.guiGameInfo.DisplayMessage("MISS!");
            Time.timeScale = 1;
        }

        // This must run before CanAttach is cleared, because PlankFail does nothing once CanAttach
        // is false. That limits it to one report per miss.
        PlankFail();
        // Always returns false here. Clearing CanAttach blocks further pecks until a routine that
        // sets it back to true runs.
        return CanAttach = false;
    }

    /// <summary>
    /// Sorts the shared activePlanks list by height, lowest first, then reports the first plank
    /// above the one last jumped from. Nothing is reported without a previous plank. The sort
    /// changes the list order that other code reads.
    /// </summary>
    private void PlankFail()
    {
        if (!CanAttach) return;
        _gameManager.plankManager.activePlanks.Sort(delegate (Plank a, Plank b)
        {
            return a.transform.position.y.CompareTo(b.transform.position.y);
        });

        for (int i = 0; i < _gameManager.plankManager.activePlanks.Count; i++)
        {
            if (_previousAttachedPlank != null)
            {
                if (_gameManager.plankManager.activePlanks[i].transform.position.y > _previousAttachedPlank.transform.position.y)
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.PlanksFail(_gameManager.plankManager.activePlanks[i].name), "1");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A target hit attaches to the Plank found above the target's parent instead of the target,
    /// then removes the target. The guide streak counts up here the same way as on plain planks.
    /// </summary>
    private void ResolveParent()
    {
        _attachedPlank = _hit.transform.parent.gameObject.GetComponentInParent<Plank>().transform.gameObject;
        transform.parent = _attachedPlank.transform;

        _hit.transform.gameObject.GetComponentInParent<Target>().DestroySelf();

        trajectoryRenderer.transform.position = transform.position;
        trajectoryRenderer.transform.SetParent(_attachedPlank.transform, true);
        if (guideJumpCount < GUIDE_JUMP_COUNT_MAX)
        {
            guideJumpCount++;
        }
        else
        {
            segments = 20f;
            superJump = false;
        }
    }


    /// <summary>
    /// Coroutine that hides tutorial hints and picks a launch animation. One frame later it
    /// releases the body, unparents it and applies the impulse -_dragDirection *
    /// velocityMultiplier.
    /// </summary>
    public IEnumerator Detach(bool _playAudio)
    {
        tutorial.dragInstruction.SetActive(false);
        anim.StopPlayback();
        if (_gameManager.highScore < 50 && jumpCount <= 4) 
        {
            tutorial.DragInfo(false);
            tutorial.TapInfo(true);
        }

        if (!_gameManager.firstPull)
        {
            _gameManager.firstPull = true;
        }

        iTween.RotateTo(_anchor.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));

        //Trigger a random flip animation on detach
        if (superJump)
        {
            anim.SetTrigger("DoubleFlip");
        }
        else
        {
            float _rand = UnityEngine.Random.value;
            float _percentWeight = 1f;
            // Flip choice after a full pull: rand up to 0.25 triggers Spinning, 0.26 to 0.5
            // WingFlap, 0.51 to 0.75 FrontFlip. Values in the narrow gaps or above 0.75 trigger
            // nothing.
            if (_rand <= _percentWeight * 0.75f && fullPull)
            {
                if (_rand <= _percentWeight * 0.25f)
                {
                    anim.SetTrigger("Spinning");
                }
                else if (_rand > _percentWeight * 0.26f && _rand <= _percentWeight * 0.5f)
                {
                    anim.SetTrigger("WingFlap");
                }
                else if (_rand > _percentWeight * 0.51f && _rand <= _percentWeight * 0.75f)
                {
                    anim.SetTrigger("FrontFlip");
                }
            }
        }

        // The release below happens one frame after the animation trigger.
        yield return null;

        _rigidbody.isKinematic = false;
        // The plank becomes the previous one before the reference is cleared, which also makes
        // Attached false.
        _previousAttachedPlank = _attachedPlank;
        _attachedPlank = null;
        transform.SetParent(null);
        emote = true;
        fullPull = false;

        if (_playAudio)
        {
            PlaySoundEffect(sfxJump, 1f);
        }

        iTween.MoveTo(woodpeckerBeak, iTween.Hash("z", -0.25f, "isLocal", true, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));
        iTween.ScaleTo(woodpeckerBeak, iTween.Hash("y", 0.5f, "isLocal", true, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));

        // For example, if defaultVelocity were 0.05, a drag of 300 units downward gives an upward
        // impulse of 15, or 18 on a super jump.
        if (superJump)
        {
            velocityMultiplier.Value = (defaultVelocity.Value * 1.2f);
            _rigidbody.AddForce(-_dragDirection * velocityMultiplier.Value, ForceMode.Impulse);
        }
        else
        {
            velocityMultiplier.Value = (defaultVelocity.Value * 1f);
            _rigidbody.AddForce(-_dragDirection * velocityMultiplier.Value, ForceMode.Impulse);
        }

        _canPull = false;

        // Low scorers get the slow motion tutorial step for the current jumpCount.
        if (_gameManager.highScore < 50)
        {
            ShowTutorial();
        }
    }

    public void OnTriggerEnter(Collider _other)
    {
        // Wings only count in free flight with attaching allowed. Destroy takes effect at frame
        // end, so the tag read afterwards is still available.
        if (_other.gameObject.tag == "Wings" && !Attached && !_teleporting && CanAttach)
        {
            StartCoroutine(DoWingBoost());
            Destroy(_other.gameObject);
            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.land_wings, "1");
            if (!SaveGameManager.prefsData.firstWingsSession)
            {
                AnalyticsFirstTargets(_other.gameObject.tag);
                SaveGameManager.prefsData.firstWingsSession = true;
            }
        }
    }

    /// <summary>
    /// Wing boost: three planks are spawned and input and attaching are blocked. After 0.25 s the
    /// bird detaches and tweens for 5 s to a random target (index 0, 1 or 2) on the last listed
    /// plank, keeping its own z. At 5 s it attaches there without miss feedback, and input returns
    /// 0.25 s later.
    /// </summary>
    private IEnumerator DoWingBoost()
    {
        anim.SetTrigger("QuickFlap");
        iTween.RotateTo(_anchor.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));
        _gameManager.plankManager.SpawnPlank(false);
        _gameManager.plankManager.SpawnPlank(false);
        _gameManager.plankManager.SpawnPlank(false);

        int rand = UnityEngine.Random.Range(0, 3);
        // A fast camera follows the long tween, and _teleporting makes LateUpdate zero the
        // velocity.
        _gameManager.cameraFollowSpeed.Value = 20f;
        _gameManager.camAnchor.transform.localEulerAngles = Vector3.zero;
        _gameManager.listenForInput = false;
        trajectoryRenderer.transform.parent = null;
        _teleporting = true;
        _canAttach = false;
        PlaySoundEffect(sfxWoosh, 2f);

        yield return new WaitForSeconds(0.25f);

        iTween.RotateTo(characterCOM.gameObject, iTween.Hash("x", -90, "y", 0, "z", 0, "time", 1f, "easeType", iTween.EaseType.easeOutCirc));

        // Release the plank before making the body kinematic. Detach turns kinematic off, so the
        // reverse order would leave physics acting on the tween.
        yield return Detach(false);
        _rigidbody.isKinematic = true;
        anim.SetTrigger("WingFlap");
        // This takes the last entry of activePlanks as the newest plank. It relies on the list
        // order left by spawning or by the PlankFail sort.
        GameObject _nextTeleportTarget = _gameManager.plankManager.activePlanks[_gameManager.plankManager.activePlanks.Count - 1].GetComponent<Plank>().targets[rand];
        Vector3 _nextTeleportPosition = new Vector3(_nextTeleportTarget.transform.position.x, _nextTeleportTarget.transform.position.y, transform.position.z);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", _nextTeleportPosition, "time", 5, "isLocal", false, "easeType", iTween.EaseType.easeInOutSine));

        // The flap and the upright rotation start 1 s before the 5 s tween ends, so the bird lands
        // already straight.
        yield return new WaitForSeconds(4f);

        anim.SetTrigger("QuickFlap"); 
        iTween.RotateTo(characterCOM.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1f, "easeType", iTween.EaseType.easeOutCirc));

        yield return new WaitForSeconds(1f);

        _gameManager.cameraFollowSpeed.Value = 2.5f;
        _canAttach = true;
        characterCOM.transform.localEulerAngles = Vector3.zero;
        _anchor.transform.localEulerAngles = Vector3.zero;
        Attach(false);
        yield return new WaitForSeconds(0.25f);
        _gameManager.plankManager.plankSpeed.SetValue(3, 8);
        _teleporting = false;
        _gameManager.listenForInput = true;
    }

    /// <summary>
    /// Debug motion: the bird rises at 5 units per second and the camera anchor copies its x and y.
    /// firstPull is set so tempting stops.
    /// </summary>
    public void AutoScroll()
    {
        _gameManager.firstPull = true;
        trajectoryRenderer.transform.parent = null;
        transform.parent = null;
        transform.position += new Vector3(0f, 5f, 0f) * Time.deltaTime;
        _gameManager.camAnchor.transform.position = new Vector3(transform.position.x, transform.position.y, _gameManager.camAnchor.transform.position.z);
    }

    public void AutoScrollSwitch()
    {
        autoScroll = !autoScroll;
    }

    /// <summary>
    /// Power target teleport: a portal opens at the bird and the bird shrinks to nothing. It
    /// detaches and tweens for 3 s to target index 2 of the last listed plank, then a second portal
    /// opens and the bird scales up to 2. It then attaches without miss feedback, and input returns
    /// 0.25 s later.
    /// </summary>
    private IEnumerator DoTeleport()
    {
        _gameManager.listenForInput = false;
        trajectoryRenderer.transform.parent = null;
        _teleporting = true;
        CanAttach = false;
        PlaySoundEffect(sfxTeleport, 2f);

        _gameManager.portalObj.transform.position = transform.position;
        _gameManager.portalObj.SetActive(true);
        iTween.ScaleTo(_gameManager.portalObj.gameObject, iTween.Hash("x", 1.8f, "y", 1.8f, "z", 1.8f, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));

        yield return new WaitForSeconds(0.25f);
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.25f, "easeType", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.25f);
        iTween.ScaleTo(_gameManager.portalObj.gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.25f, "easeType", iTween.EaseType.easeInBack));

        // As in DoWingBoost, Detach runs before the body is made kinematic, because Detach turns
        // kinematic off.
        yield return Detach(false);
        _rigidbody.isKinematic = true;
        // This index is only used for the log line.
        int _index = _gameManager.plankManager.activePlanks.IndexOf(_previousAttachedPlank.GetComponent<Plank>());
        Debug.Log("Current Plank Index: " + _index + " of " + _gameManager.plankManager.activePlanks.Count);
        GameObject _nextTeleportTarget = _gameManager.plankManager.activePlanks[_gameManager.plankManager.activePlanks.Count - 1].GetComponent<Plank>().targets[2];
        Vector3 _nextTeleportPosition = new Vector3(_nextTeleportTarget.transform.position.x, _nextTeleportTarget.transform.position.y, transform.position.z);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", _nextTeleportPosition, "time", 3, "isLocal", false, "easeType", iTween.EaseType.easeInOutSine));

        yield return new WaitForSeconds(3f);

        _gameManager.portalObj.transform.position = transform.position;
        iTween.ScaleTo(_gameManager.portalObj.gameObject, iTween.Hash("x", 1.8f, "y", 1.8f, "z", 1.8f, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));
        PlaySoundEffect(sfxTeleport, 2f);
        yield return new WaitForSeconds(0.25f);
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 2f, "y", 2f, "z", 2f, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.25f);
        iTween.ScaleTo(_gameManager.portalObj.gameObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.25f, "easeType", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.25f);
        _gameManager.portalObj.SetActive(false);
        CanAttach = true;
        Attach(false);
        yield return new WaitForSeconds(0.25f);
        _gameManager.plankManager.plankSpeed.SetValue(3, 8);
        _teleporting = false;
        _gameManager.listenForInput = true;
    }

    /// <summary>
    /// _t is the grow animation clock. _showing is raised by DoShowTrajectory and gates
    /// DrawTrajectory.
    /// </summary>
    float _t;
    bool _showing;
    Vector2 startPos;
    /// <summary>
    /// Grows the preview from the bird upward over 0.5 s, 8 units along local up. Once the loop
    /// ends, DrawTrajectory takes over each frame.
    /// </summary>
    private IEnumerator DoShowTrajectory()
    {
        _t = 0f;
        _showing = true;
        trajectoryRenderer.positionCount = 2;
        trajectoryRenderer.SetPosition(0, Vector3.zero);

        // Once DrawTrajectory has replaced the two-point line with the full arc, index 1 is no
        // longer overwritten.
        while (_showing && _t < 0.5f && trajectoryRenderer.positionCount > 0)
        {
            if (trajectoryRenderer.positionCount == 2)
                trajectoryRenderer.SetPosition(1, Vector3.up * Mathf.Lerp(0f, 8f, Mathf.InverseLerp(0f, 0.5f, _t)));

            _t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Predicts the launch arc with steps of fixed arc length, not fixed time. Each step lasts
    /// _lineSegmentScale divided by the current speed, so at speed 10 a step is 0.1 s. Zero
    /// velocity gives zero steps and all points coincide.
    /// </summary>
    private void DrawTrajectory(Vector2 startVelocity)
    {

        if(oldJump == false && !superJump)
        { 
            trajectoryRenderer.material.color = Color.blue;
        }
        Vector3 _zOff = new Vector3(0, 0, -0.25f);

        // The blue tint is applied even when the arc is not drawn.
        if (!_showing) return;

        trajectoryRenderer.positionCount = ((int)segments);
        Vector2 stepPos = startPos;
        Vector2 stepVel;
        Vector2 stepAcc;
        if (superJump)
        {
            // Both branches use the same acceleration. Only the start velocity scale differs: 2.25
            // for super jumps, 1.8 otherwise.
            stepAcc = new Vector2(Physics.gravity.x, Physics.gravity.y * 1.3f * (fallMultiplier.Value * 1.75f));
            stepVel = startVelocity * 2.25f;
        }
        else
        {
            stepAcc = new Vector2(Physics.gravity.x, Physics.gravity.y * 1.3f * (fallMultiplier.Value * 1.75f));
            stepVel = startVelocity * 1.8f;
        }
        for (int i = 0; i < segments; i++)
        {
            float segTime = stepVel.sqrMagnitude != 0 ? _lineSegmentScale / stepVel.magnitude : 0;

            // Each point uses the bird's z plus the -0.25 offset, the same side the peck holes are
            // nudged to.
            trajectoryRenderer.SetPosition(i, new Vector3(stepPos.x, stepPos.y, transform.position.z) + _zOff);
            
            stepVel = stepVel + stepAcc * segTime;
            stepPos += stepVel * segTime;
            
            // The arc stops once a step drops more than 0.6 below the previous point. For example,
            // a point at y 3.0 followed by 2.3 sets the count to i, which also drops point i.
            if (stepPos.y < trajectoryRenderer.GetPosition(i).y - 0.6f)
            {
                trajectoryRenderer.positionCount = i;
                break;
            }
        }
    }

    public void Revive()
    {
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.revive, "1");
        StartCoroutine(MoveToPosition());
    }

    /// <summary>
    /// Revive: the bird is put back on the plank it last left, at lastAttachedPos, with attaching
    /// blocked for 0.01 s before Attach(false). This needs _previousAttachedPlank to be set.
    /// </summary>
    public IEnumerator MoveToPosition()
    {
        trajectoryRenderer.transform.parent = null;
        _gameManager.listenForInput = false;
        CanAttach = false;
        _rigidbody.isKinematic = true;
        transform.parent = _previousAttachedPlank.transform;
        transform.position = lastAttachedPos;
        yield return new WaitForSeconds(0.01f);
        CanAttach = true;
        Attach(false);
        _gameManager.listenForInput = true;
        yield return new WaitForSeconds(0.01f);
        PlaySoundEffect(sfxSuperGuide, 1f);
        yield return null;

        _gameManager.plankManager.plankSpeed.SetValue(3, 8);
    }

    /// <summary>
    /// Called from Detach with the number of landings so far. The first three jumps block input and
    /// pass progressively milder values (0.1, 0.3, 0.75) to tutorial.ScaleTime. Interpolation
    /// smooths the body's rendered motion between physics steps while time runs slowly. The fourth
    /// jump switches it off and sets the time scale to 1.
    /// </summary>
    public void ShowTutorial()
    {
        switch (jumpCount)
        {
            case 1:
                _gameManager.listenForInput = false;
                _rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                StartCoroutine(tutorial.ShowTap(0.4f));
                StartCoroutine(tutorial.ScaleTime(1f, 0.1f, 0.5f, true));

                break;
            case 2:
                _gameManager.listenForInput = false;
                _rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                StartCoroutine(tutorial.ShowTap(0.4f));
                StartCoroutine(tutorial.ScaleTime(1f, 0.3f, 0.5f, true));
                break;
            case 3:
                _gameManager.listenForInput = false;
                _rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                StartCoroutine(tutorial.ShowTap(0.2f));
                StartCoroutine(tutorial.ScaleTime(1f, 0.75f, 0.5f, true));
                break;
            case 4:
                _rigidbody.interpolation = RigidbodyInterpolation.None;
                Time.timeScale = 1;
                break;
        }
    }

    /// <summary>
    /// Called on a tutorial landing. It runs after the camera speed set in Attach, so 1.5 wins
    /// there.
    /// </summary>
    public void ReturnToNormal()
    {
        StartCoroutine(tutorial.ScaleTime(currentTimeSpeed, 1, 0.01f, false));
        _gameManager.cameraFollowSpeed.Value = 1.5f;
        _rigidbody.interpolation = RigidbodyInterpolation.None;
    }

    public void PlaySoundEffect(AudioClip _clip, float _vol = 1f)
    {
        // The volume is a PlayOneShot scale factor. Pecks pass 15 and the teleport and woosh
        // sounds pass 2.
        _source.PlayOneShot(_clip, _vol);
    }

    [Header("Reseting")]
    public Vector3 resetPos;
    /// <summary>
    /// True from the first drag event of a gesture until release.
    /// </summary>
    private bool b_DragBegin = false;
    void OnDestroy()
    {
    }

    public void MenuAnimate() 
    {
        // rand ranges over 0..99. Values 1 to 49 play WingFlapIdle and 52 to 99 play Spinning. 0,
        // 50 and 51 play nothing.
        int _rand = UnityEngine.Random.Range(0, 100);
        if (_rand > 0 && _rand < 50)
        {
            anim.SetTrigger("WingFlapIdle");
        }
        if (_rand > 51 && _rand < 100)
        {
            anim.SetTrigger("Spinning");
        }
    }

    void AnalyticsFirstTargets(string tag)
    {
        // Tags with no first-time key are skipped.
        string _eventKeyString = StaticString.GetFirstTargetKey(tag);
        if (string.IsNullOrEmpty(_eventKeyString)) return;

        Yodo1SDKManager.Instance.AnalyticsData(_eventKeyString, "1");
    }
}
