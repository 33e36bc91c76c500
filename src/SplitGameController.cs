/*
 * Runs a two-player split-screen round of the bike game: each player gets a right-facing and a
 * left-facing bike, and only one of the pair is active at a time. Update reads gamepads, the
 * keyboard or touch each frame and sends the result to whichever bike is active. FixedUpdate
 * carries out queued direction swaps and smooths each engine sound's pitch. Nothing can be driven
 * until levelReady has placed the bikes and set currentBike and currentBikePlayer2, and the start
 * countdown has run. Pickups, crashes, finishes and flips arrive as notifications and update
 * shared counters and the flags crashed, finished and game_paused, which pause, restart and level
 * changes also read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A MonoBehaviour, so Unity calls Awake, Start, Update and FixedUpdate itself; the public handlers
/// named after notifications are registered as observers in levelReady.
/// </summary>
public class SplitGameController : MonoBehaviour {
    public StatisticsCollector statisticsCollector;
    public GameObject bikeRight;
    public GameObject bikeLeft;
    public Transform bikebodyRight;
    public Transform bikebodyLeft;
    public GameObject bikeRightPlayer2;
    public GameObject bikeLeftPlayer2;
    public Transform bikebodyRightPlayer2;
    public Transform bikebodyLeftPlayer2;
    public SmoothFollow cameraTarget;
    public SmoothFollow cameraTargetPlayer2;
    public AudioSource EngineAudioSource;
    public AudioSource EngineAudioSourcePlayer2;
    public PolygonTester levelController;
    /// <summary>
    /// Strawberies still to collect, shared by both players: levelReady sets it and a pickup by
    /// either player counts it down.
    /// </summary>
    public int strawberies;
    /// <summary>
    /// Total pickups by both players this round, saved by the level-change methods.
    /// </summary>
    private int strawberiesCollected;
    /// <summary>
    /// Secrets still available, shared by both players in the same way as strawberies.
    /// </summary>
    public int secrets;
    private int secretsCollected;
    public PauseMenu pauseMenu;
    public GameObject loadingScreen;
    public TouchControllManager touchControllManager;
    public MusicController musicController;
    public UIButton pauseBtn;
    public GameObject pauseBtnGameObject;
    public UIButton recordBtn;
    public GameObject recordBtnLabel;
    private bool recordingFinished = false;
    private string thumbPath;
    private PadController padC;
    private Vector3 temppos;
    private Quaternion temprot;
    /// <summary>
    /// Bike component of player one's active instance, right- or left-facing; it is reassigned on
    /// every direction swap and restart, so read it fresh instead of caching it.
    /// </summary>
    private Bike currentBike;
    private Bike currentBikePlayer2;
    private int currentLevel;
    /// <summary>
    /// One Timer component serves both players; it keeps separate finish times for each.
    /// </summary>
    private Timer mtimer;
    /// <summary>
    /// Set at the first line of the countdown, not at its end, so start input that arrives during
    /// the countdown hits no not-started check and is ignored.
    /// </summary>
    private bool started = false;
    private bool finished = false;
    private bool finishedPlayer2 = false;
    public bool game_paused = false;
    private bool crashed = false;
    private bool crashedPlayer2 = false;
    /// <summary>
    /// Raised by PreChange after its wait and cleared by FixedUpdate when it performs the swap.
    /// </summary>
    private bool changeDirection = false;
    private bool changeDirectionPlayer2 = false;
    public GameObject bikeRightPrefab;
    public GameObject bikeLeftPrefab;
    public GameObject bikeRight2Prefab;
    public GameObject bikeLeft2Prefab;
    public AudioClip readySetGoSound;

    /// <summary>
    /// Selects the keyboard branch of Update whenever the gamepad branch does not apply.
    /// </summary>
    public bool forceKeyboardControlls = false;
    /// <summary>
    /// Turns on tilt-based leaning in the touch branch of Update.
    /// </summary>
    public bool accelerometer = false;
    private bool recordingEnabled = true;
    /// <summary>
    /// True while player one's right-facing instance is active; it flips after each swap and is
    /// reset to true on restart.
    /// </summary>
    private bool right = true;
    private bool rightPlayer2 = true;
    /// <summary>
    /// Share of the gap to the new accelerometer reading that is closed each frame; a worked
    /// example is in the touch branch of Update.
    /// </summary>
    private float LowPassFilterFactor = 1.0f/12.0f;
    private float lowPassValue;
    private int frontFlips = 0;
    private int backFlips = 0;

    public GameObject divider;
    public GameObject[] controllShowcase;
    /// <summary>
    /// True during the countdown; while it is set the keyboard branch ignores Escape.
    /// </summary>
    private bool readySetGoing = false;
    /// <summary>
    /// Records whether touch controls were visible when the game was paused before the start, so
    /// resuming can choose between the start label and the controls.
    /// </summary>
    private bool touchVis = false;

    void Awake()
    {
        padC = gameObject.GetComponent<PadController>();
        // Preferences are loaded first, so the StatisticsCollector reads below see saved values.
        Singleton<pelsaNiaPlayerPrefs>.Instance.LoadPrefs();

        // Player one's look comes from saved settings and is applied to both prefabs, so the two
        // mirrored instances match; this runs before Start instantiates the prefabs.
        bikeRightPrefab.GetComponent<CustomPlayerSplit>().setParts(
            StatisticsCollector.getWheelsSprite(), 
            StatisticsCollector.getWheelsSprite(), 
            StatisticsCollector.getHelmetSprite(),
            StatisticsCollector.getBikeColor());

        bikeLeftPrefab.GetComponent<CustomPlayerSplit>().setParts(
            StatisticsCollector.getWheelsSprite(), 
            StatisticsCollector.getWheelsSprite(), 
            StatisticsCollector.getHelmetSprite(),
            StatisticsCollector.getBikeColor());

        //random bikes
        int wh = Random.Range(0,11);
        int hel = Random.Range(0,8);
        float col = Random.Range(0f,1f);
        
        // Player two's look is random. Integer Random.Range excludes its upper bound, so wh runs
        // from 0 to 10 and hel from 0 to 7, while the float col can be any value from 0 to 1
        // inclusive. One draw is used for both of player two's prefabs, so a direction swap keeps
        // the same wheels, helmet and colour.
        bikeRight2Prefab.GetComponent<CustomPlayerSplit>().setParts(
            "Wheel"+wh, 
            "Wheel"+wh, 
            "h"+hel,
            col);
        
        bikeLeft2Prefab.GetComponent<CustomPlayerSplit>().setParts(
            "Wheel"+wh, 
            "Wheel"+wh, 
            "h"+hel,
            col);



        // With sound effects off, both engine sources start muted; resuming from pause restores
        // 0.9 only when effects are enabled.
        if (!StatisticsCollector.isSfxEnabled())
        {
            EngineAudioSource.volume = 0;
            EngineAudioSourcePlayer2.volume = 0f;
        } 

        musicController.SetMusic();
        musicController.TurnOnOff(StatisticsCollector.isMusicEnabled());
    }
        
    void Start()
    {


        // The four transforms are kept so that a direction swap can place one instance from its
        // partner's position.
        bikeRight = Instantiate (bikeRightPrefab) as GameObject;
        bikeLeft = Instantiate (bikeLeftPrefab)  as GameObject;
        bikebodyRight = bikeRight.transform;
        bikebodyLeft = bikeLeft.transform;


        bikeRightPlayer2 = Instantiate (bikeRight2Prefab) as GameObject;
        bikeLeftPlayer2 = Instantiate (bikeLeft2Prefab)  as GameObject;
        bikebodyRightPlayer2 = bikeRightPlayer2.transform;
        bikebodyLeftPlayer2 = bikeLeftPlayer2.transform;

        currentLevel = statisticsCollector.getLevelSplit();
        touchControllManager.setLeftHanded(StatisticsCollector.isLeftHanded(), currentLevel, StatisticsCollector.getCurrentPackStaticSplit());
        // The screen is kept awake during play; pausing and PrevLevel put back the system setting.
        Screen.sleepTimeout=SleepTimeout.NeverSleep;
        mtimer = gameObject.GetComponent<Timer>();

        // All four bikes stay inactive until levelReady positions and activates the right-facing
        // ones.
        bikeLeft.SetActive (false);
        bikeRight.SetActive (false);

        bikeLeftPlayer2.SetActive (false);
        bikeRightPlayer2.SetActive (false);


        // The level is loaded from the split pack, using the index read above.
        levelController.LoadLevel (currentLevel, StatisticsCollector.getCurrentPackStaticSplit());
        recordBtn.gameObject.SetActive(false);
        // Recording is switched off for split play; the record button is hidden here and again on
        // pause and finish.
        recordingEnabled = false;


        Singleton<GameServicesSingleton>.Instance.FlipsSetup();
        GoogleAnalytics.LogScreen("SplitScreen Gameplay screen");
        showControllsShowcase(true);
    }

    void Update()
    {

        // One input source is used per frame: gamepads when at least two pads are connected and
        // one is recognised, otherwise the keyboard if it is forced, otherwise touch. The control
        // scheme is written only while it is still NONE, so the first branch that runs fixes it.
        int padCount = padC.PadCount ();

        //try to find skey among gamepads
        bool anyKnown = false;
        for (int i = 0; i < padCount; ++i) {
            // OR-ing across all pads means one recognised pad is enough.
            anyKnown |= padC.KnownPad (i);
        }

        if (padCount > 1 && anyKnown) {
            if (touchControllManager.currentControllSheme () == GlobalVar.CONTROLL_SHEME_NONE) {
                touchControllManager.setControllSheme (GlobalVar.CONTROLL_SHEME_GAMEPAD);
            }


            // Before the countdown, Escape toggles pause or closes an interstitial, and any other
            // key starts the round; the return skips all driving input until started is set.
            if (!started) {
                if (Input.GetKeyUp (KeyCode.Escape) && !finished) {
                    if (!pauseMenu.interstitialShowing) {
                        PauseResume ();
                    } else {
                        pauseMenu.CloseInterstitial ();
                    }
                } else if (Input.anyKeyDown && !game_paused) {
                    StartClicked ();
                }
                return;
            }


            // Pad 0 drives player one and pad 1 drives player two. Every action is re-evaluated
            // each frame: while the button is held its start method is called, and otherwise the
            // matching stop method is called. A trigger counts at any value above zero, and the
            // sign of the stick's x picks lean back (positive) or lean forward (negative).
            if (mtimer.isPLaying ()) {
                if (padC.isDown (0, ControllerButtons.BUTA) || padC.getAnalog (0, ControllerAnalogs.RIGHTTRIGGER) > 0) {
                    Accelerate ();
                } else {
                    StopAccelerate ();
                }

                if (padC.isDown (1, ControllerButtons.BUTA) || padC.getAnalog (1, ControllerAnalogs.RIGHTTRIGGER) > 0) {
                    AcceleratePlayer2 ();
                } else {
                    StopAcceleratePlayer2 ();
                }

                if (padC.isDown (0, ControllerButtons.BUTB) || padC.getAnalog (0, ControllerAnalogs.LEFTTRIGGER) > 0) {
                    Brake ();
                } else {
                    StopBrake ();
                }

                if (padC.isDown (1, ControllerButtons.BUTB) || padC.getAnalog (1, ControllerAnalogs.LEFTTRIGGER) > 0) {
                    BrakePlayer2 ();
                } else {
                    StopBrakePlayer2 ();
                }

                if (padC.isDown (0, ControllerButtons.RIGHT) || padC.getAnalog (0, ControllerAnalogs.LEFTX) > 0) {
                    LeanBack ();
                } else {
                    LeanBackEnd ();
                }

                if (padC.isDown (1, ControllerButtons.RIGHT) || padC.getAnalog (1, ControllerAnalogs.LEFTX) > 0) {
                    LeanBackPlayer2 ();
                } else {
                    LeanBackEndPlayer2 ();
                }

                if (padC.isDown (0, ControllerButtons.LEFT) || padC.getAnalog (0, ControllerAnalogs.LEFTX) < 0) {
                    LeanForward ();
                } else {
                    LeanForwardEnd ();
                }

                if (padC.isDown (1, ControllerButtons.LEFT) || padC.getAnalog (1, ControllerAnalogs.LEFTX) < 0) {
                    LeanForwardPlayer2 ();
                } else {
                    LeanForwardEndPlayer2 ();
                }


                // At most one of these one-shot actions runs per frame, and it returns at once,
                // which skips the pause checks below for that frame. Y swaps direction and is
                // tested before the A restarts, so a player pressing both gets the swap.
                if (padC.isPressed (0, ControllerButtons.BUTY)) {
                    ChangeDirection ();
                    return;
                } else if (padC.isPressed (1, ControllerButtons.BUTY)) {
                    ChangeDirectionPlayer2();
                    return;
                } else if (crashed && padC.isPressed(0, ControllerButtons.BUTA)) {
                    RestartPlayer1();
                    return;
                } else if (crashedPlayer2 && padC.isPressed(1, ControllerButtons.BUTA)) {
                    RestartPlayer2();
                    return;
                }
       
            }
            
            // Pause toggling is refused once either player has finished, because ShowFinished has
            // already opened the menu. B acts only while paused, and A reloads the level only when
            // both players are down and the game is not paused.
            if (Input.GetKeyUp(KeyCode.Escape) && !finished && !finishedPlayer2) {
                if (!pauseMenu.interstitialShowing) {
                    PauseResume();
                } else {
                    pauseMenu.CloseInterstitial();
                }
            } else if (padC.isPressed(ControllerButtons.PAUSE) && !finished && !finishedPlayer2) {
                if (!pauseMenu.interstitialShowing) {
                    PauseResume();
                }
            } else if (game_paused && padC.isPressed(ControllerButtons.BUTB) && !finished && !finishedPlayer2) {
                if (!pauseMenu.interstitialShowing) {
                    PauseResume();
                } else {
                    pauseMenu.CloseInterstitial();
                }
            } else if (crashed && crashedPlayer2  && padC.isPressed (ControllerButtons.BUTA) && !game_paused) {
                    AfterCrash ();
            }
        } else if (forceKeyboardControlls) {
            if(touchControllManager.currentControllSheme() == GlobalVar.CONTROLL_SHEME_NONE){
                touchControllManager.setControllSheme(GlobalVar.CONTROLL_SHEME_KEYBOARD);
            }
            
            if (! started) {

                // Before the countdown this mirrors the gamepad branch: Escape toggles pause, and
                // any other key press starts the round.
                if (Input.GetKeyUp (KeyCode.Escape) && !finished) {
                    if (!pauseMenu.interstitialShowing) {
                        PauseResume ();
                    } else {
                        pauseMenu.CloseInterstitial ();
                    }
                } else if (Input.anyKeyDown && !game_paused) {
                    StartClicked ();
                
                } 
                return;
            }

            if (mtimer.isPLaying ()) {
                // Player one uses W to accelerate, S to brake, D to lean back and A to lean
                // forward.
                if (Input.GetKey (KeyCode.W)) {
                    Accelerate ();
                } else {
                    StopAccelerate ();
                }

                if (Input.GetKey (KeyCode.S)) {
                    Brake ();
                } else {
                    StopBrake ();
                }

                if (Input.GetKey (KeyCode.D)) {
                    LeanBack ();
                } else {
                    LeanBackEnd ();
                }

                if (Input.GetKey (KeyCode.A)) {
                    LeanForward ();
                } else {
                    LeanForwardEnd ();
                }

                // Direction changes fire on key release, so holding the key gives exactly one
                // swap.
                if (Input.GetKeyUp (KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.E)) {
                    ChangeDirection ();
                }
                

                //player2
                if (Input.GetKey (KeyCode.UpArrow)) {
                    // Player two uses the same layout on the arrow keys.
                    AcceleratePlayer2 ();
                } else {
                    StopAcceleratePlayer2 ();
                }
                
                
                if (Input.GetKey (KeyCode.DownArrow)) {
                    BrakePlayer2 ();
                } else {
                    StopBrakePlayer2 ();
                }
                
                if (Input.GetKey (KeyCode.RightArrow)) {
                    LeanBackPlayer2 ();
                } else {
                    LeanBackEndPlayer2 ();
                }
                
                if (Input.GetKey (KeyCode.LeftArrow)) {
                    LeanForwardPlayer2 ();
                } else {
                    LeanForwardEndPlayer2 ();
                }
                
                if (Input.GetKeyUp (KeyCode.RightShift) || Input.GetKeyUp (KeyCode.Return)) {
                    ChangeDirectionPlayer2();
                } 

                // The same Shift release that swaps direction above also restarts a player who has
                // crashed, in the same frame.
                if (crashed && Input.GetKeyUp (KeyCode.LeftShift)) {
                    RestartPlayer1();
                }
                if (crashedPlayer2 && Input.GetKeyUp(KeyCode.RightShift)) {
                    RestartPlayer2();
                }
            }
            
            // Unlike the gamepad branch, Escape is ignored during the countdown; Space reloads the
            // level once both players have crashed.
            if (Input.GetKeyUp (KeyCode.Escape) && !finished && !finishedPlayer2 && !readySetGoing) {               
                if (!pauseMenu.interstitialShowing) {
                    PauseResume ();
                } else {
                    pauseMenu.CloseInterstitial ();

                }


            } else if (crashed && crashedPlayer2 && Input.GetKeyUp (KeyCode.Space) && !game_paused) {
                    AfterCrash ();

            }
        } else {
            if (touchControllManager.currentControllSheme () == GlobalVar.CONTROLL_SHEME_NONE) {
                touchControllManager.setControllSheme (GlobalVar.CONTROLL_SHEME_TOUCH);
            }
            
            // Tilt is smoothed by closing 1/12 of the gap each frame. Starting from 0 with a
            // steady reading of 0.6, the value goes to about 0.05, 0.096, 0.138 and 0.176, so lean
            // back starts on the fourth frame. Between -0.15 and 0.15 both leans are released.
            if (mtimer.isPLaying () && accelerometer) {
                lowPassValue = Mathf.Lerp (lowPassValue, Input.acceleration.x, LowPassFilterFactor); 
                if (lowPassValue > 0.15f) {
                    LeanBack ();
                } else {
                    LeanBackEnd ();
                }
                if (lowPassValue < -0.15f) {
                    LeanForward ();
                } else {
                    LeanForwardEnd ();
                }
            }
            if (Input.GetKeyUp (KeyCode.Escape) && !finished && !finishedPlayer2) {               
                if (!pauseMenu.interstitialShowing) {
                    PauseResume ();
                } else {
                    pauseMenu.CloseInterstitial ();

                }
            } 
        }
    }
    /// <summary>
    /// Before the round has started, any driving press is taken as the start request instead, and
    /// nothing reaches the bike that frame. The release methods skip this check and go straight to
    /// the bike.
    /// </summary>
    public void Brake()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        currentBike.Brakes ();
    }

    public void BrakePlayer2()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        currentBikePlayer2.Brakes ();
    }

    /// <summary>
    /// Update calls this every frame the brake input is up.
    /// </summary>
    public void StopBrake()
    {
        currentBike.StopBrakes();
    }

    public void StopBrakePlayer2()
    {
        currentBikePlayer2.StopBrakes();
    }

    /// <summary>
    /// Same start-request rule as Brake.
    /// </summary>
    public void Accelerate()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        currentBike.Accelerates ();
    }

    public void StopAccelerate()
    {
        currentBike.StopAccelerates();
    }

    /// <summary>
    /// Player two's version; same start-request rule as Brake.
    /// </summary>
    public void AcceleratePlayer2()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        currentBikePlayer2.Accelerates ();
    }

    public void StopAcceleratePlayer2()
    {
        currentBikePlayer2.StopAccelerates();
    }

    /// <summary>
    /// The lean methods follow the same rule: presses can start the round, and releases go directly
    /// to the bike.
    /// </summary>
    public void LeanBack()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        currentBike.LeanBacks ();
    }

    public void LeanBackEnd()
    {
        currentBike.LeanBackEnds();
    }

    public void LeanForward()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        currentBike.LeanForwards ();
    }

    public void LeanForwardEnd()
    {
        currentBike.LeanForwardEnds();
    }

    public void LeanBackPlayer2()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        currentBikePlayer2.LeanBacks ();
    }
    
    public void LeanBackEndPlayer2()
    {
        currentBikePlayer2.LeanBackEnds();
    }
    
    public void LeanForwardPlayer2()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        currentBikePlayer2.LeanForwards ();
    }
    
    public void LeanForwardEndPlayer2()
    {
        currentBikePlayer2.LeanForwardEnds();
    }
    
    /// <summary>
    /// A swap is refused while the bike is not controllable, which also blocks a second request
    /// while one is pending, because PreChange clears controllability at once.
    /// </summary>
    public void ChangeDirection()
    {
            if (!started) {
                StartClicked ();
                return;
            }
            if (!currentBike.isControllable ())
                return;
            
            StartCoroutine(PreChange());

    }

    /// <summary>
    /// Takes control away and tells the bike a swap is coming, then waits four physics steps before
    /// raising the flag. FixedUpdate acts on that flag, so the swap itself always happens inside a
    /// physics step.
    /// </summary>
    IEnumerator PreChange()
    {
        currentBike.setControllable(false);
        currentBike.WillChanging ();
        yield return new WaitForFixedUpdate ();
        yield return new WaitForFixedUpdate ();
        yield return new WaitForFixedUpdate ();
        yield return new WaitForFixedUpdate();
        changeDirection = true;
    }

    /// <summary>
    /// Player two's version of ChangeDirection, with the same checks.
    /// </summary>
    public void ChangeDirectionPlayer2()
    {
        if (!started) {
            StartClicked ();
            return;
        }
        if (!currentBikePlayer2.isControllable ())
            return;
        
        StartCoroutine(PreChangePlayer2());
        
    }
    
    /// <summary>
    /// Same four-step wait as PreChange, but for player two's bike and flag.
    /// </summary>
    IEnumerator PreChangePlayer2()
    {
        currentBikePlayer2.setControllable(false);
        currentBikePlayer2.WillChanging ();
        yield return new WaitForFixedUpdate ();
        yield return new WaitForFixedUpdate ();
        yield return new WaitForFixedUpdate ();
        yield return new WaitForFixedUpdate();
        changeDirectionPlayer2 = true;
    }


    /// <summary>
    /// Carries out any queued direction swaps first, then sets each player's engine pitch from that
    /// player's active bike.
    /// </summary>
    void FixedUpdate()
    {
        if (changeDirection) {
            changeDirection = false;
            
            // The velocities are read before preRotate and the wheel positions after it. All four
            // values go to the new instance's postRotate, so it carries on moving the way the old
            // one was.
            Vector3 velocity = currentBike.bikeBody.velocity;
            Vector3 angularVelocity = currentBike.bikeBody.angularVelocity;
            currentBike.preRotate ();
           

            Vector3 backwheelpos = currentBike.backWheel.transform.position;
            Vector3 frontwheelpos = currentBike.frontWheel.transform.position;
            // The right instance is disabled first. The left body is then placed
            // BIKE_MIRROR_POS_DIFFERENCE further along x, at the same height and the fixed z,
            // turned 180 degrees about y, with its z angle negated. For example, a right body at x
            // 10 tilted 20 degrees gives a left body at x 10 plus the offset with a z angle of
            // -20.
            if (right) {//od praveho natocit. levej
                bikeRight.SetActive (false);
                bikebodyLeft.position = new Vector3 (bikebodyRight.position.x + GlobalVar.BIKE_MIRROR_POS_DIFFERENCE, bikebodyRight.position.y, GlobalVar.BIKE_Z_POSITION);
                bikebodyLeft.localRotation = Quaternion.Euler (0, 180, -bikebodyRight.rotation.eulerAngles.z);

                currentBike = bikeLeft.GetComponent<Bike> ();


                bikeLeft.SetActive (true);
                currentBike.postRotate (backwheelpos, frontwheelpos, velocity, angularVelocity, false);

                cameraTarget.target = bikebodyLeft;
            } else { //od leveho natocit praveho
                bikeLeft.SetActive (false);
                // The reverse swap subtracts the same offset, so two swaps in a row bring the body
                // back to its x apart from any movement in between.
                bikebodyRight.position = new Vector3 (bikebodyLeft.position.x - GlobalVar.BIKE_MIRROR_POS_DIFFERENCE, bikebodyLeft.position.y, GlobalVar.BIKE_Z_POSITION);
                bikebodyRight.localRotation = Quaternion.Euler (0, 0, -bikebodyLeft.rotation.eulerAngles.z);
                
                currentBike = bikeRight.GetComponent<Bike> ();

                bikeRight.SetActive (true);
                currentBike.postRotate (backwheelpos, frontwheelpos, velocity, angularVelocity, false);

                cameraTarget.target = bikebodyRight;

            }
            // Control comes back and the facing flag flips only after the new instance is active,
            // and the camera is told the new facing.
            currentBike.setControllable(true);
            right = !right;
            cameraTarget.setDirection (right);
        }

        //player 2
        if (changeDirectionPlayer2) {
            // Player two's swap repeats the same steps on that player's own instances, camera and
            // flag.
            changeDirectionPlayer2 = false;
            
            Vector3 velocity = currentBikePlayer2.bikeBody.velocity;
            Vector3 angularVelocity = currentBikePlayer2.bikeBody.angularVelocity;
            currentBikePlayer2.preRotate ();
            
            
            Vector3 backwheelpos = currentBikePlayer2.backWheel.transform.position;
            Vector3 frontwheelpos = currentBikePlayer2.frontWheel.transform.position;
            if (rightPlayer2) {//od praveho natocit. levej
                bikeRightPlayer2.SetActive (false);
                bikebodyLeftPlayer2.position = new Vector3 (bikebodyRightPlayer2.position.x + GlobalVar.BIKE_MIRROR_POS_DIFFERENCE, bikebodyRightPlayer2.position.y, GlobalVar.BIKE_Z_POSITION);
                bikebodyLeftPlayer2.localRotation = Quaternion.Euler (0, 180, -bikebodyRightPlayer2.rotation.eulerAngles.z);
                    
                currentBikePlayer2 = bikeLeftPlayer2.GetComponent<Bike> ();
                    
                
                    bikeLeftPlayer2.SetActive (true);
                currentBikePlayer2.postRotate (backwheelpos, frontwheelpos, velocity, angularVelocity, false);

                cameraTargetPlayer2.target = bikebodyLeftPlayer2;
            } else { //od leveho natocit praveho
                bikeLeftPlayer2.SetActive (false);
                bikebodyRightPlayer2.position = new Vector3 (bikebodyLeftPlayer2.position.x - GlobalVar.BIKE_MIRROR_POS_DIFFERENCE, bikebodyLeftPlayer2.position.y, GlobalVar.BIKE_Z_POSITION);
                bikebodyRightPlayer2.localRotation = Quaternion.Euler (0, 0, -bikebodyLeftPlayer2.rotation.eulerAngles.z);
                
                currentBikePlayer2 = bikeRightPlayer2.GetComponent<Bike> ();

                bikeRightPlayer2.SetActive (true);
                currentBikePlayer2.postRotate (backwheelpos, frontwheelpos, velocity, angularVelocity, false);
                cameraTargetPlayer2.target = bikebodyRightPlayer2;
            }
            currentBikePlayer2.setControllable(true);
            rightPlayer2 = !rightPlayer2;
            cameraTargetPlayer2.setDirection (rightPlayer2);
        }
        // The engine pitch follows the rear wheel only while the bike is controllable and
        // accelerating. The left flag decides which spin sign counts as driving: driving spin sets
        // the target to 1 plus the spin divided by speed, and any other spin sets it to 1. For
        // example, a spin of 20 at speed 10 gives a target of 3. Inside FixedUpdate Time.deltaTime
        // is the fixed step, so with 0.02 and a factor of 5 the pitch closes 10 percent of the gap
        // each step.
        if (currentBike.isControllable ()) {
            if (currentBike.accelerate) {
                if (!currentBike.left) {

                    if (currentBike.backWheel.angularVelocity.z >= 0) {
                        EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, 1, Time.deltaTime * 8);
                    } else {
                        EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, Mathf.Abs (currentBike.backWheel.angularVelocity.z) * 1f / (currentBike.speed) + 1, Time.deltaTime * 5);
                    }
                } else {
                    if (currentBike.backWheel.angularVelocity.z <= 0) {
                        EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, 1, Time.deltaTime * 8);
                    } else {
                        EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, Mathf.Abs (currentBike.backWheel.angularVelocity.z) * 1f / (currentBike.speed) + 1, Time.deltaTime * 5);
                    }
                }
            } else if (currentBike.brake) {
                // Braking pulls the pitch back to 1 faster (factor 10) than coasting (factor 2); a
                // bike that cannot be controlled jumps straight to 1.
                EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, 1, Time.deltaTime * 10);
            } else {
                EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, 1, Time.deltaTime * 2);
            }
        } else {
            EngineAudioSource.pitch = 1;
        }

        //second player
        if (currentBikePlayer2.isControllable ()) {
            // Player two's engine source uses the same pitch rules.
            if (currentBikePlayer2.accelerate) {
                if (!currentBikePlayer2.left) {
                    
                    if (currentBikePlayer2.backWheel.angularVelocity.z >= 0) {
                        EngineAudioSourcePlayer2.pitch = Mathf.Lerp (EngineAudioSourcePlayer2.pitch, 1, Time.deltaTime * 8);
                    } else {
                        EngineAudioSourcePlayer2.pitch = Mathf.Lerp (EngineAudioSourcePlayer2.pitch, Mathf.Abs (currentBikePlayer2.backWheel.angularVelocity.z) * 1f / (currentBikePlayer2.speed) + 1, Time.deltaTime * 5);
                    }
                } else {
                    if (currentBikePlayer2.backWheel.angularVelocity.z <= 0) {
                        EngineAudioSourcePlayer2.pitch = Mathf.Lerp (EngineAudioSourcePlayer2.pitch, 1, Time.deltaTime * 8);
                    } else {
                        EngineAudioSourcePlayer2.pitch = Mathf.Lerp (EngineAudioSourcePlayer2.pitch, Mathf.Abs (currentBikePlayer2.backWheel.angularVelocity.z) * 1f / (currentBikePlayer2.speed) + 1, Time.deltaTime * 5);
                    }
                }
            } else if (currentBikePlayer2.brake) {
                EngineAudioSourcePlayer2.pitch = Mathf.Lerp (EngineAudioSourcePlayer2.pitch, 1, Time.deltaTime * 10);
            } else {
                EngineAudioSourcePlayer2.pitch = Mathf.Lerp (EngineAudioSourcePlayer2.pitch, 1, Time.deltaTime * 2);
            }
        } else {
            EngineAudioSourcePlayer2.pitch = 1;
        }
    }
    
    /// <summary>
    /// Runs the countdown for both players at once. The cameras leave their showcase and aim at the
    /// right-facing bodies. Label stages 1, 1, 2 and 3 are shown 0.3, 0.3 and 0.5 seconds apart, so
    /// the timer starts and the bikes become controllable 1.1 seconds in; the label clears and the
    /// pause button appears 0.5 seconds after that.
    /// </summary>
    IEnumerator StartClickedCorotine(bool showcase)
    {
        started = true;
        readySetGoing = true;

        cameraTargetPlayer2.StopShowcase();
        cameraTarget.StopShowcase();

        if (StatisticsCollector.isSfxEnabled()) {
            AudioSource.PlayClipAtPoint(readySetGoSound, transform.position);
        }

        touchControllManager.StartClicked(showcase);
        cameraTarget.StartGame();
        cameraTargetPlayer2.StartGame();
        cameraTarget.target = bikebodyRight;
        cameraTargetPlayer2.target = bikebodyRightPlayer2;

        touchControllManager.ShowReadySetGo(1);        
        yield return new WaitForSeconds(0.3f);
        
        touchControllManager.ShowReadySetGo(1);
        yield return new WaitForSeconds(0.3f);

        touchControllManager.ShowReadySetGo(2);        
        yield return new WaitForSeconds(0.5f);
        
        touchControllManager.ShowReadySetGo(3);

        mtimer.StartTimer();
        // postRotate with zero positions and velocities and true as its last argument is the same
        // call the restart methods make for a fresh bike.
        currentBike.postRotate(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, true);
        currentBike.setControllable(true);

        currentBikePlayer2.postRotate(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, true);
        currentBikePlayer2.setControllable(true);

            yield return new WaitForSeconds(0.5f);
        touchControllManager.ShowReadySetGo(0);
        readySetGoing = false;
        pauseBtnGameObject.SetActive(true);
    }


    public void StartClicked()
    {
        // Starting is blocked until a control scheme has been chosen in Update.
        bool showcase = StatisticsCollector.getShowcase ();
        // If this returns early, started stays false, so a later press tries again.
        if(touchControllManager.currentControllSheme() == GlobalVar.CONTROLL_SHEME_NONE){
            return;
        }
         StartCoroutine (StartClickedCorotine (showcase));
    }

    /// <summary>
    /// Both cameras get the same bounds, because both players ride the same level.
    /// </summary>
    public void setLimitsToCam(float borderLeft,float borderRight,float borderTop,float borderBottom)
    {
        cameraTarget.setLimitsToCam(borderLeft,borderRight,borderTop,borderBottom);
        cameraTargetPlayer2.setLimitsToCam(borderLeft,borderRight,borderTop,borderBottom);
    }
        
    /// <summary>
    /// Takes the start point and the pickup counts. Observers are registered for ten notification
    /// names, each matching a handler method below. A level with no strawberies posts
    /// OnAllStrawberyCollected at once, because no pickup would ever bring the count to zero. Both
    /// players start on their right-facing bike at the same point, and currentBike and
    /// currentBikePlayer2 are set for the input and FixedUpdate code.
    /// </summary>
    public void levelReady(Vector3 startPos, int strawsToCollect, int secretsToCollect)
    {
        strawberies = strawsToCollect;
        secrets = secretsToCollect;                    
        
        NotificationCenter.DefaultCenter.AddObserver(this, "OnStrawberyCollected");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnStrawberyCollectedPlayer2");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSecretCollected");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSecretCollectedPlayer2");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnKilled");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnKilledPlayer2");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFinished");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFinishedPlayer2");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBackFlip");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFrontFlip");

        if (strawberies == 0)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "OnAllStrawberyCollected");
        }


        bikeRight.transform.position = new Vector3 (startPos.x, startPos.y, GlobalVar.BIKE_Z_POSITION);
        bikeRight.SetActive (true);
        bikeRightPlayer2.transform.position = new Vector3 (startPos.x, startPos.y, GlobalVar.BIKE_Z_POSITION);
        bikeRightPlayer2.SetActive (true);
        
        
        currentBike = bikeRight.GetComponent<Bike>();
        currentBikePlayer2 = bikeRightPlayer2.GetComponent<Bike>();


        // With the showcase flag set, the cameras first tour the level from the start point and
        // get their targets during the countdown; without it they follow the bikes straight away.
        if (StatisticsCollector.getShowcase()) {

            cameraTarget.SetUpSplitTopCamera();
            cameraTargetPlayer2.SetupBottomCamera();

            cameraTarget.StartLevelShowcase (startPos);
            cameraTargetPlayer2.StartLevelShowcase(startPos);
        } else {
            cameraTarget.SetUpSplitTopCamera();
            cameraTargetPlayer2.SetupBottomCamera();
            cameraTarget.target = bikebodyRight;
            cameraTargetPlayer2.target = bikebodyRightPlayer2;
        }
    }
    
    /// <summary>
    /// Ignored unless player two's bike is controllable, so a repeated finish notification changes
    /// nothing. Player two's time goes to saveFinish; when that returns true, an empty text file
    /// named from the pack, the level and REPLAY_EXTENSION is written under persistentDataPath.
    /// ShowFinished then ends the round for both players.
    /// </summary>
    public void OnFinishedPlayer2()
    {
        if (!currentBikePlayer2.isControllable ())
            return;
            
        finishedPlayer2 = true;
        mtimer.PLayer2Finished();
        
        touchControllManager.showFinishLabelSplit(true, 2);
        
        currentBikePlayer2.Pause(true);
        EngineAudioSourcePlayer2.volume = 0;
        cameraTargetPlayer2.EndGame();

        if (statisticsCollector.saveFinish(currentLevel, mtimer.getPlayer2Time())) {
            Save.SaveTextFile (
                Application.persistentDataPath + "/" 
                + StatisticsCollector.getCurrentPackStaticSplit () 
                + currentLevel
                + GlobalVar.REPLAY_EXTENSION, string.Empty);
        }
        mtimer.StopTimer ();
        
        
        ShowFinished ();

        Singleton<GameServicesSingleton>.Instance.checkTimeAchivements(mtimer.inAirTime, mtimer.backWheelieTime, mtimer.inGameTime);
    }

    /// <summary>
    /// Player one's counterpart of OnFinishedPlayer2, using Player1Finished and getPlayer1Time,
    /// with the same controllable guard and file write.
    /// </summary>
    public void OnFinished()
    {
        if (!currentBike.isControllable ())
            return;
        
        finished = true;
        mtimer.Player1Finished();
        
        touchControllManager.showFinishLabelSplit(true, 1);
        
        currentBike.Pause(true);
        EngineAudioSource.volume = 0;
        cameraTarget.EndGame();

        if (statisticsCollector.saveFinish(currentLevel, mtimer.getPlayer1Time())) {
            Save.SaveTextFile (
                Application.persistentDataPath + "/" 
                + StatisticsCollector.getCurrentPackStaticSplit () 
                + currentLevel
                + GlobalVar.REPLAY_EXTENSION, string.Empty);
        }
        mtimer.StopTimer ();
        
        
        ShowFinished ();

        Singleton<GameServicesSingleton>.Instance.checkTimeAchivements(mtimer.inAirTime, mtimer.backWheelieTime, mtimer.inGameTime);
    }

    /// <summary>
    /// Respawns only player one while player two keeps riding; if player two is also down, the
    /// whole level reloads instead. Both of player one's instances are destroyed and rebuilt from
    /// the prefabs, so the new bike starts fresh, facing right, at levelController.startpos. The
    /// camera is pointed at the first StartFinishOtherObjects entry before the old bikes are
    /// destroyed, and then at the new body.
    /// </summary>
    public void RestartPlayer1()
    {
        if (crashedPlayer2) {
            AfterCrash ();
            return;
        }
        touchControllManager.showCrashLabelSplit(false, 1);
        touchControllManager.Show(true);
        cameraTarget.target = levelController.StartFinishOtherObjects[0].transform;

        Destroy(bikeRight);
        Destroy(bikeLeft);

        crashed = false;
        bikeRight = Instantiate (bikeRightPrefab) as GameObject;
        bikeLeft = Instantiate (bikeLeftPrefab)  as GameObject;
        bikeLeft.SetActive (false);

        bikebodyRight = bikeRight.transform;
        bikebodyLeft = bikeLeft.transform;


        bikebodyRight.position = levelController.startpos;
        bikeRight.SetActive (true);

        currentBike = bikeRight.GetComponent<Bike>();
        right = true;
        currentBike.postRotate (Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, true);
        currentBike.setControllable(true);
        cameraTarget.StartGame();
        cameraTarget.target = bikebodyRight;
    }

    /// <summary>
    /// Player two's counterpart of RestartPlayer1: it reloads the level if player one is down, and
    /// otherwise rebuilds player two's pair of bikes and resets rightPlayer2.
    /// </summary>
    public void RestartPlayer2()
    {
        if (crashed) {
            AfterCrash ();
            return;
        }
        touchControllManager.showCrashLabelSplit(false, 2);
        touchControllManager.Show(true);
        cameraTargetPlayer2.target = levelController.StartFinishOtherObjects[0].transform;
        
        Destroy(bikeRightPlayer2);
        Destroy(bikeLeftPlayer2);
        
        crashedPlayer2 = false;
        bikeRightPlayer2 = Instantiate (bikeRight2Prefab) as GameObject;
        bikeLeftPlayer2 = Instantiate (bikeLeft2Prefab)  as GameObject;
        bikeLeftPlayer2.SetActive (false);
        
        bikebodyRightPlayer2 = bikeRightPlayer2.transform;
        bikebodyLeftPlayer2 = bikeLeftPlayer2.transform;
        
        
        bikebodyRightPlayer2.position = levelController.startpos;
        bikeRightPlayer2.SetActive (true);
        
        currentBikePlayer2 = bikeRightPlayer2.GetComponent<Bike>();
        rightPlayer2 = true;
        currentBikePlayer2.postRotate (Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, true);
        currentBikePlayer2.setControllable(true);
        cameraTargetPlayer2.StartGame();
        cameraTargetPlayer2.target = bikebodyRightPlayer2;
    }
    
    /// <summary>
    /// Ignored for a bike that is no longer controllable. The crash is counted, the bike is killed
    /// and the touch controls are hidden. If both players are now down, the timer and music stop
    /// and crash label 0 shows. If player one has not finished, only label 2 shows and the timer
    /// keeps running. If player one has already finished, label 4 shows and the finish screen
    /// opens.
    /// </summary>
    public void OnKilledPlayer2()
    {
        if (!currentBikePlayer2.isControllable ())
            return;
        
        crashedPlayer2 = true;
        statisticsCollector.saveCrash();
        
        currentBikePlayer2.Killed();
        cameraTargetPlayer2.EndGame();
        
        touchControllManager.Show(false);

        if (crashed && crashedPlayer2) {
            mtimer.StopTimer ();
            
            musicController.TurnOnOff(false);
            
            touchControllManager.showCrashLabelSplit (true, 0);
        } else if (!finished) {
            
            touchControllManager.showCrashLabelSplit (true, 2);
            
        } else {
            
            touchControllManager.showCrashLabelSplit (true, 4);
            mtimer.StopTimer ();
            
            ShowFinished ();
        }
    }


    /// <summary>
    /// Mirror of OnKilledPlayer2 for player one, using labels 1 and 3 and checking whether player
    /// two has finished.
    /// </summary>
    public void OnKilled()
    {
        if (!currentBike.isControllable ())
            return;
        
        crashed = true;
        statisticsCollector.saveCrash();
        
        currentBike.Killed();
        cameraTarget.EndGame();

        touchControllManager.Show(false);

        if (crashed && crashedPlayer2) {
            mtimer.StopTimer ();
            
            musicController.TurnOnOff(false);
              
            touchControllManager.showCrashLabelSplit (true, 0);
        } else if (!finishedPlayer2) {
            
            touchControllManager.showCrashLabelSplit (true, 1);
            
            
        } else {
            
            touchControllManager.showCrashLabelSplit (true, 3);
            mtimer.StopTimer ();
            
            ShowFinished ();
        }
    }
    
    /// <summary>
    /// Both of these reload the current scene; the only difference is whether the level tour runs
    /// again on the next load.
    /// </summary>
    public void AfterCrashWithShowcase ()
    {
        StatisticsCollector.setShowCase(true);
        RestartLevel ();

    }
    public void AfterCrash ()
    {
        StatisticsCollector.setShowCase(false);
        RestartLevel ();
        
    }
    
    /// <summary>
    /// Both players draw from one shared count. The zero check keeps it from going negative and
    /// means OnAllStrawberyCollected is posted only at the moment the count reaches zero. For
    /// example, with 3 to collect, two pickups by player one and one by player two post it on the
    /// third pickup.
    /// </summary>
    public void OnStrawberyCollected()
    {
        if (strawberies == 0)
            return;
        
        strawberies--;
        strawberiesCollected++;
        if (strawberies == 0)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "OnAllStrawberyCollected");
        }
    }

    /// <summary>
    /// Uses the same shared count as player one's handler.
    /// </summary>
    public void OnStrawberyCollectedPlayer2()
    {
        if (strawberies == 0)
            return;
        
        strawberies--;
        strawberiesCollected++;
        if (strawberies == 0)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "OnAllStrawberyCollected");
        }
    }
    
    /// <summary>
    /// Ignored while this bike is killed or the game is paused, and once the shared secrets count
    /// has reached zero.
    /// </summary>
    public void OnSecretCollected()
    {
        if (currentBike.killed || game_paused) return;
        
        if (secrets == 0)
            return;

        secrets--;
        secretsCollected++;
        currentBike.secretCollect();
    }

    public void OnSecretCollectedPlayer2()
    {
        if (currentBikePlayer2.killed || game_paused) return;
        
        if (secrets == 0)
            return;
        
        secrets--;
        secretsCollected++;
        currentBikePlayer2.secretCollect();
    }

    /// <summary>
    /// Statistics are saved before the asynchronous reload of the current scene, because this
    /// object and its counters are destroyed with the scene. A restart is also recorded.
    /// </summary>
    public void RestartLevel()
    {
        loadingScreen.SetActive (true);
        
        statisticsCollector.saveInGameTime(mtimer.inGameTime);
        statisticsCollector.saveFlips(frontFlips, backFlips);
        statisticsCollector.saveCoinsSecrets(strawberiesCollected, secretsCollected);
        
        statisticsCollector.saveRestart();


        Application.LoadLevelAsync (Application.loadedLevel);
        
    }
    
    /// <summary>
    /// Stores currentLevel plus one through setLevelNextSplit and reloads this same scene, whose
    /// Start reads the level back through getLevelSplit; the showcase is turned on so the new level
    /// opens with its tour.
    /// </summary>
    public void NextLevel()
    {
        loadingScreen.SetActive (true);
        
        statisticsCollector.saveInGameTime(mtimer.inGameTime);
        statisticsCollector.saveFlips(frontFlips, backFlips);
        statisticsCollector.saveCoinsSecrets(strawberiesCollected, secretsCollected);
        
        currentLevel ++;
        statisticsCollector.setLevelNextSplit(currentLevel);
        
        StatisticsCollector.setShowCase(true);
        Application.LoadLevelAsync (Application.loadedLevel);
    }
    
    /// <summary>
    /// Leaves for the main menu scene after saving statistics and putting back the system sleep
    /// setting that Start overrode.
    /// </summary>
    public void PrevLevel()
    {        
        loadingScreen.SetActive (true);
        Screen.sleepTimeout=SleepTimeout.SystemSetting;

        statisticsCollector.saveInGameTime(mtimer.inGameTime);
        statisticsCollector.saveFlips(frontFlips, backFlips);
        statisticsCollector.saveCoinsSecrets(strawberiesCollected, secretsCollected);
        
        statisticsCollector.setFromGameMulti();

        
        StatisticsCollector.setShowCase(true);

        Application.LoadLevelAsync (GlobalVar.SCENE_MAIN_MENU);
    }
    
    /// <summary>
    /// Freezes both bikes, hides the HUD, mutes the engines and music, and opens the pause menu in
    /// finished mode (false as its first argument) with the split best time. Unlike a pause, it
    /// passes no statistics array.
    /// </summary>
    private void ShowFinished()
    {
        pauseBtnGameObject.SetActive(false);
        recordBtn.gameObject.SetActive (false);
        
        

        mtimer.Hide(true);
        
        showControllsShowcase(false);
        touchControllManager.showCrashLabelSplit(false, 0);
        touchControllManager.showFinishLabelSplit (false, 0);
        touchControllManager.Show(false);
        
        currentBike.Pause(true);
        currentBikePlayer2.Pause(true);

        divider.SetActive(false);
        
        pauseMenu.gameObject.SetActive(true);
        EngineAudioSource.volume = 0;
        EngineAudioSourcePlayer2.volume = 0;
        musicController.TurnOnOff(false);
        pauseMenu.InitSplit(false,mtimer.getBestTimeSplit(),GlobalLevelVars.getLevelName(currentLevel, StatisticsCollector.getCurrentPackStaticSplit()),
                        currentLevel,levelController.getBestTime(),mtimer.getBestTimeSplitFloat(),
                        secrets, touchControllManager.currentControllSheme(),
                        statisticsCollector.getUserLevelRecord(currentLevel, statisticsCollector.current_pack),
                        null, thumbPath, 
                        recordingFinished);
    }
    
    /// <summary>
    /// Toggles pause. Every branch reads the old game_paused, which flips only at the very end.
    /// When pausing, a crashed player's bike is left alone and only players still riding are
    /// paused; before the start nothing is paused, but touch visibility is remembered. Resuming
    /// undoes the same cases and restores the crash label that matches who is down.
    /// </summary>
    public void PauseResume()
    {
        if (game_paused == false) {
            showControllsShowcase(false);
            EngineAudioSource.volume = 0f;
            EngineAudioSourcePlayer2.volume = 0f;
			musicController.TurnOnOff(false);

            Screen.sleepTimeout=SleepTimeout.SystemSetting;        
            
            // The crash labels are hidden while paused and shown again on resume.
            if (crashed || crashedPlayer2 || crashed && crashedPlayer2) {
                touchControllManager.showCrashLabelSplit(false, 0);                 
                if (crashed == false) {
                    currentBike.Pause(true);
                    mtimer.PauseTimer();
                }
                if (crashedPlayer2 == false) {
                    currentBikePlayer2.Pause(true);
                    mtimer.PauseTimer();
                }
                mtimer.Hide(true);
                
            } else {
                if (started) {
                    currentBike.Pause(true);
                    currentBikePlayer2.Pause(true);
                    mtimer.PauseTimer();
                } else {
                    touchVis = touchControllManager.isVisible();
                }
                touchControllManager.ShowStartLabel(false);
                touchControllManager.Show(false);
            }
            
            recordBtn.gameObject.SetActive(false);
            divider.SetActive(false);
            pauseMenu.gameObject.SetActive(true);
            // The statistics array holds front flips, back flips, strawberies collected and the
            // level's strawberry total, in that order.
            pauseMenu.InitSplit(true,mtimer.getCurrentTime(),GlobalLevelVars.getLevelName(currentLevel, StatisticsCollector.getCurrentPackStaticSplit()),
                            currentLevel,levelController.getBestTime(),mtimer.getCurrentTimeFloat(),
                            secrets,touchControllManager.currentControllSheme(),
                            statisticsCollector.getUserLevelRecord(currentLevel, statisticsCollector.current_pack),
                            new int[]{frontFlips, backFlips, strawberiesCollected, levelController.StrawsCount()},
                            thumbPath, recordingFinished);
            
            pauseBtn.normalSprite = "play";
            

            
        } else {
            showControllsShowcase(true);
            Screen.sleepTimeout=SleepTimeout.NeverSleep;
            
            pauseMenu.gameObject.SetActive(false);
            divider.SetActive(true);
            pauseBtn.normalSprite = "pause";



            
            if (crashed || crashedPlayer2 || crashed && crashedPlayer2) {
                if(crashed && crashedPlayer2){
                    touchControllManager.showCrashLabelSplit(true, 0);
                }else if(crashed){
                    touchControllManager.showCrashLabelSplit(true, 1);
                }else if(crashedPlayer2){
                    touchControllManager.showCrashLabelSplit(true, 2);   
                }
                if (crashed == false) {
                    mtimer.ResumeTimer();
                    
                    currentBike.Pause(false);
                }
                if (crashedPlayer2 == false) {
                    mtimer.ResumeTimer();
                    
                    currentBikePlayer2.Pause(false);
                }
                mtimer.Hide(false);
            } else if (!started) {
                // When resuming before the start, the start label comes back only in touch mode,
                // with the showcase on, and if the controls were hidden at pause time; in every
                // other case the controls are shown.
                if (StatisticsCollector.getShowcase () && !touchVis && touchControllManager.currentControllSheme() == GlobalVar.CONTROLL_SHEME_TOUCH) {
                    touchControllManager.ShowStartLabel (true);
                } else {
                    touchControllManager.Show (true);
                }
            } else {
                touchControllManager.Show(true);
                currentBike.Pause (false);
                currentBikePlayer2.Pause (false);
                mtimer.ResumeTimer ();
            }
            // Engine volume comes back only when sound effects are enabled; music follows its own
            // setting.
            if (StatisticsCollector.isSfxEnabled ()) {
                EngineAudioSource.volume = 0.9f;
                EngineAudioSourcePlayer2.volume = 0.9f;
            }
            musicController.TurnOnOff(StatisticsCollector.isMusicEnabled());
        }
        game_paused = !game_paused;
    }
    
    
    /// <summary>
    /// Each flip is reported to the game services. From the 66th back flip of this round onward,
    /// every further back flip asks again to unlock the achievement.
    /// </summary>
    public void OnBackFlip ()
    {
        backFlips++;
        Singleton<GameServicesSingleton>.Instance.checkBackFlip();
        if (backFlips >= 66) {
            Singleton<GameServicesSingleton>.Instance.UnlockAchivement(GlobalVar.achievement66Backflips);
        }
    }
    
    /// <summary>
    /// Front flips are counted for the pause statistics and for saving on level change.
    /// </summary>
    public void OnFrontFlip ()
    {
        frontFlips++;
        Singleton<GameServicesSingleton>.Instance.checkFrontFlip();
    }
    
    /// <summary>
    /// Expects controllShowcase to hold at least two objects; the first two are shown or hidden
    /// together.
    /// </summary>
    private void showControllsShowcase(bool show)
    {
        if (show) {
            controllShowcase [0].SetActive (true);
            controllShowcase [1].SetActive (true);
        } else {
            controllShowcase [0].SetActive (false);
            controllShowcase [1].SetActive (false);
        }
    }
}
