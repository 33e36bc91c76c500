/*
 * Runs one play session of a level. It loads the chosen level and turns gamepad, keyboard, touch
 * or tilt input into bike commands. It handles finish, crash, pickup and flip notifications by
 * saving statistics, replays and recordings. currentBike is first assigned in levelReady, and
 * every input and physics path depends on it; StartClicked then arms the timer, recorder and
 * replay. Two mirrored bike objects exist and only one is active at a time: a direction swap runs
 * through a coroutine that sets a flag, which FixedUpdate reads.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Game controller.
/// </summary>
public class GameController : MonoBehaviour {


	public StatisticsCollector statisticsCollector;

	public GameObject bikeRight;
	public GameObject bikeLeft;
	public Transform bikebodyRight;
	public Transform bikebodyLeft;
	public SmoothFollow cameraTarget;
	public AudioSource EngineAudioSource;
	/// <summary>
	/// Cleared when the device can't record, in tournaments, or when the recording service reports
	/// it isn't ready; PauseResume checks it before showing the record button again.
	/// </summary>
	private bool recordingEnabled = true;
	public PolygonTester levelController;
	/// <summary>
	/// Count of strawberries still to collect, set by levelReady and counted down to zero;
	/// strawberiesCollected counts up alongside it for the saved statistics.
	/// </summary>
	public int strawberies;
	private int strawberiesCollected;
	/// <summary>
	/// Secrets still uncollected; this remaining count is what the pause menu receives.
	/// </summary>
	public int secrets;
	private int secretsCollected;
	public PauseMenu pauseMenu;
	public GameObject loadingScreen;
	public TouchControllManager touchControllManager;
	public MusicController musicController;

	private int currentLevel;
	private Timer mtimer;
	
	//level status variables 
	private bool started = false;
	/// <summary>
	/// Set once the finish is reached; afterwards pause input is ignored and Escape can only leave
	/// to the menu.
	/// </summary>
	private bool finished = false;
	public bool game_paused;
	/// <summary>
	/// Set by OnKilled; while true, pausing hides the crash label instead of pausing the bike, and
	/// the A button or Space restarts.
	/// </summary>
	private bool crashed;
	
	public UIButton pauseBtn;
	public GameObject pauseBtnGameObject;
	public UIButton recordBtn;
	public GameObject recordBtnLabel;

	public bool tournament = false;

	/// <summary>
	/// Becomes true once a recording stops; from then on the record button plays the last recording
	/// instead of starting a new one.
	/// </summary>
	bool recordingFinished = false;

	/// <summary>
	/// Path of the latest recording thumbnail, or null; handed to the pause menu on every Init.
	/// </summary>
	string thumbPath;


	/// <summary>
	/// True while the right-facing bike is the active one; FixedUpdate flips it after each swap.
	/// </summary>
	private bool right = true;
	
	//controll variables
	private PadController padC;
	private Vector3 temppos;
	private Quaternion temprot;

	/// <summary>
	/// When set, tilt steers the bike under touch control, using a smoothed Input.acceleration.x.
	/// </summary>
	public bool accelerometer = false;
	private float lowPassValue;
	/// <summary>
	/// Smoothing weight for tilt: each frame lowPassValue moves one twelfth of the way toward the
	/// new reading.
	/// </summary>
	private float LowPassFilterFactor = 1f/12f;
	/// <summary>
	/// Set by PreChange after its waits and consumed by the next FixedUpdate, so the bike swap
	/// happens inside a physics step.
	/// </summary>
	private bool changeDirection = false;

	/// <summary>
	/// Flip counts since the scene loaded, saved with the statistics on restart or level change and
	/// shown in the pause menu.
	/// </summary>
	private int frontFlips;
	private int backFlips;

	/// <summary>
	/// Bike component of whichever bike object is active; first set in levelReady and replaced on
	/// every direction swap.
	/// </summary>
	Bike currentBike;
	
	//Record
	private Recorder recorder;
	private ReplayPlayer replayPlayer;

	/// <summary>
	/// Records whether touch controls were visible when the game was paused before the start, so
	/// resuming can restore either the start label or the controls.
	/// </summary>
	private bool touchVis;
	
	
	/// <summary>
	/// Loads saved preferences first, because the sound and music flags read right after depend on
	/// them. Recording event handlers are added here and removed in OnDestroy; the recorder and
	/// replay player are enabled before Start uses them.
	/// </summary>
	private void Awake(){
		padC = gameObject.GetComponent<PadController> ();
		Singleton<pelsaNiaPlayerPrefs>.Instance.LoadPrefs();

		if(!StatisticsCollector.isSfxEnabled()){
			EngineAudioSource.volume = 0;
		}
		musicController.SetMusic ();
		musicController.TurnOnOff (StatisticsCollector.isMusicEnabled() );

		Everyplay.SetDisableSingleCoreDevices (true);
		Everyplay.SetMaxRecordingMinutesLength (5);

		Everyplay.RecordingStarted += RecordingStartedDelegate;
		Everyplay.RecordingStopped += RecordingStoppedDelegate;
		Everyplay.ThumbnailReadyAtFilePath += ThumbnailReadyAtFilePathDelegate;

		recorder = gameObject.GetComponent<Recorder> ();
		recorder.enabled = true;
		replayPlayer = gameObject.GetComponent<ReplayPlayer> ();
		replayPlayer.enabled = true;

	}
	
	// Use this for initialization
	void Start () {
		// Tournament play takes its level number from a separate source; every later save, replay
		// and menu call uses currentLevel.
		if(!tournament){
			currentLevel = statisticsCollector.getLevel ();		
		} else {
			currentLevel = statisticsCollector.getLevelTournament();		
		}

		// Seeds the filter with the current tilt so the smoothed value doesn't sweep up from zero
		// over the first frames.
		if(accelerometer){
			lowPassValue = Input.acceleration.x;
			touchControllManager.setAccelerometer( accelerometer );
		}
		touchControllManager.setLeftHanded ( StatisticsCollector.isLeftHanded (), currentLevel, statisticsCollector.getCurrentPack () );
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		mtimer = gameObject.GetComponent<Timer> ();
		
		// Both bikes start inactive; levelReady later places and activates only the right-facing
		// one.
		bikeLeft.SetActive(false);
		bikeRight.SetActive (false);

		// Both bikes get the same wheels, helmet and colour, so a direction swap doesn't change
		// the look.
		bikeRight.GetComponent<CustomPlayer> ().setParts (StatisticsCollector.getWheelsSprite(), StatisticsCollector.getWheelsSprite(), StatisticsCollector.getHelmetSprite (), StatisticsCollector.getBikeColor ());
		bikeLeft.GetComponent<CustomPlayer> ().setParts (StatisticsCollector.getWheelsSprite(), StatisticsCollector.getWheelsSprite(), StatisticsCollector.getHelmetSprite (), StatisticsCollector.getBikeColor ());

		levelController.LoadLevel (currentLevel, statisticsCollector.getCurrentPack ());

		if(!tournament){
			replayPlayer.LoadLevel ( currentLevel, StatisticsCollector.getCurrentPackStatic() );
		} else {
			replayPlayer.LoadLevelTournament ();
		}

		// Recording is offered only outside tournaments and on devices that support it;
		// OnReadyForRecording can still withdraw it later.
		if (!Everyplay.IsRecordingSupported () || tournament) {
			recordingEnabled = false;
			recordBtn.gameObject.SetActive (false);
		} else {
			recordBtn.gameObject.SetActive (true);
		}
		
		Everyplay.ReadyForRecording += OnReadyForRecording;

		Singleton<GameServicesSingleton>.Instance.FlipsSetup ();

		if(!tournament){
			GoogleAnalytics.LogScreen ("Gameplay screen");
		}else {
			GoogleAnalytics.LogScreen ("Tournament Gameplay screen");
		}
	}
	
	/// <summary>
	/// Removes every recording-service handler added in Awake and Start, so callbacks stop reaching
	/// this object once the scene is unloaded.
	/// </summary>
	void OnDestroy(){
		Everyplay.ReadyForRecording -= OnReadyForRecording;
		Everyplay.ThumbnailReadyAtFilePath -= ThumbnailReadyAtFilePathDelegate;
		Everyplay.RecordingStarted -= RecordingStartedDelegate;
		Everyplay.RecordingStopped -= RecordingStoppedDelegate;
	}
		
		
	/// <summary>
	/// The record button works in stages: the first press starts recording, the next stops it and
	/// turns the button into a replay button, and any later press plays the last recording.
	/// OnFinished and OnKilled can also stop it and set recordingFinished.
	/// </summary>
	public void StartStopRecord(){
		if (!recordingFinished) {
			if (Everyplay.IsRecording ()) {
				Everyplay.StopRecording ();
				recordBtn.normalSprite = "watch-replay";
				recordingFinished = true;
			} else {
				GoogleAnalytics.LogEvent("Stats", "Button", "Start Record");

				Everyplay.StartRecording ();
			}
			
		} else {
			GoogleAnalytics.LogEvent("Stats", "Button", "Watch Replay");

			Everyplay.PlayLastRecording ();
		}
	}
		
	public void ShareReplay(){
		GoogleAnalytics.LogEvent("Stats", "Button", "Watch Replay Preview");
		Everyplay.PlayLastRecording ();
	}
	
	/// <summary>
	/// Pauses or resumes the recording service only when it is in the matching state; the local
	/// recorder takes the state as a flag, while replayPlayer.Pause is called the same way on both
	/// pause and resume.
	/// </summary>
	private void PauseResumeRecord(bool mpause){
		if (mpause) {
			if (Everyplay.IsRecording ()) {
				Everyplay.PauseRecording ();
			}
			replayPlayer.Pause ();
			recorder.Pause ( true);
		} else {
			if (Everyplay.IsPaused ()) {
				Everyplay.ResumeRecording ();
			}
			recorder.Pause ( false);
			replayPlayer.Pause ();
		}
	}
	
	
	/// <summary>
	/// Only a false value has an effect, switching recording off and hiding the button; a true
	/// value leaves the choice made in Start.
	/// </summary>
	public void OnReadyForRecording(bool enabled){
		if (!enabled) {
			recordingEnabled = enabled;
			recordBtn.gameObject.SetActive (enabled);
		}
	}
	
	public void RecordingStartedDelegate() {
		recordBtnLabel.SetActive (true);
	}
	
	/// <summary>
	/// After a recording stops, tags it with the level and pack names.
	/// </summary>
	public void RecordingStoppedDelegate() {
		recordBtnLabel.SetActive (false);
		
		Everyplay.SetMetadata ("levelname", GlobalLevelVars.getLevelName(currentLevel, StatisticsCollector.getCurrentPackStatic()));
		Everyplay.SetMetadata ("packstring", GlobalLevelVars.getPackStringName(StatisticsCollector.getCurrentPackStatic()));
	}
	
	/// <summary>
	/// If the pause or finish menu is already open, the thumbnail goes to it at once; otherwise it
	/// is stored for the next menu Init. A null path clears the stored one.
	/// </summary>
	public void ThumbnailReadyAtFilePathDelegate(string path) {
		if (path != null) {
			thumbPath = path;

			if(game_paused || finished){
				pauseMenu.ThumbGet ( path );
			}
		} else {
			thumbPath = null;
		}
	}
	

	// Update is called once per frame
	void Update () {


		// A gamepad counts only if at least one connected pad is recognized; otherwise the
		// keyboard is used when forced, and touch or tilt in every other case.
		int padCount = padC.PadCount ();
		bool known = false;
		for (int i = 0; i < padCount; i++)
			known |= padC.KnownPad (i);


		if (padCount > 0 && known) {
			// The control scheme is set only while it is still NONE, so the first branch taken in
			// a session fixes it.
			if (touchControllManager.currentControllSheme () == GlobalVar.CONTROLL_SHEME_NONE)
				touchControllManager.setControllSheme (GlobalVar.CONTROLL_SHEME_GAMEPAD);

			// Before the start, Escape, the pause button and B toggle the pause menu or close an
			// interstitial, and A starts the level; each returns, so no driving input is read that
			// frame.
			if (!started) {
				if (Input.GetKeyUp (KeyCode.Escape) && !finished) {
					if (!pauseMenu.interstitialShowing) {
						PauseResume ();
					} else {
						pauseMenu.CloseInterstitial ();
					}
					return;
				} else if (padC.isPressed (ControllerButtons.PAUSE) && !finished) {
					if(!pauseMenu.interstitialShowing){
						PauseResume ();
					} 
					return;
				} else if (game_paused && padC.isPressed (ControllerButtons.BUTB) && !finished) {
					if(!pauseMenu.interstitialShowing){
						PauseResume ();
					} else {
						pauseMenu.CloseInterstitial ();
					}
					return;
				} else if (padC.isPressed (ControllerButtons.BUTA) && !game_paused) {
					StartClicked ();
					return;
				} 
			}

			// Each action is held while its button or analog axis is active and released
			// otherwise. Example: a left stick X of -0.4 leans forward and ends any back lean in
			// the same frame.
			if (mtimer.isPLaying ()) {
				if (padC.isDown (ControllerButtons.BUTA) || (padC.getAnalog ( ControllerAnalogs.RIGHTTRIGGER) > 0 ))
					Accelerate ();
				else
					StopAccelerate ();
				if (padC.isDown (ControllerButtons.BUTB) || (padC.getAnalog ( ControllerAnalogs.LEFTTRIGGER) > 0 ))
					Brake ();
				else
					StopBrake ();
				if (padC.isDown (ControllerButtons.RIGHT) || (padC.getAnalog ( ControllerAnalogs.LEFTX) > 0 ))
					LeanBack ();
				else
					LeanBackEnd ();
				if (padC.isDown (ControllerButtons.LEFT) || (padC.getAnalog ( ControllerAnalogs.LEFTX) < 0 ))
					LeanForward ();
				else
					LeanForwardEnd ();
				if (padC.isPressed (ControllerButtons.BUTY))
					ChangeDirection ();
			}
			
			// After the finish, Escape only leaves through PrevLevel, and only when the menu is in
			// tournament mode.
			if (Input.GetKeyUp (KeyCode.Escape)) {
				if(!finished){
					if(!pauseMenu.interstitialShowing){
						PauseResume ();
					} else {
						pauseMenu.CloseInterstitial ();
					}
					return;
				}
				if(pauseMenu.isTournament ()){
					PrevLevel ();
				}
			}
			if (padC.isPressed (ControllerButtons.PAUSE) && !finished) {
				if(!pauseMenu.interstitialShowing){
					PauseResume ();
				} 
				return;
			} else if (game_paused && padC.isPressed (ControllerButtons.BUTB) && !finished) {
				if(!pauseMenu.interstitialShowing){
					PauseResume ();
				} else {
					pauseMenu.CloseInterstitial ();
				}
				return;
			}  else if (crashed && padC.isPressed (ControllerButtons.BUTA) && !game_paused) {
				AfterCrash ();
				return;
			} 

		} else if (GlobalVar.forceKeyboardControlls) {

			if (touchControllManager.currentControllSheme () == GlobalVar.CONTROLL_SHEME_NONE)
				touchControllManager.setControllSheme (GlobalVar.CONTROLL_SHEME_KEYBOARD);

			// With forced keyboard, any key starts the level. Once started, the Vertical and
			// Horizontal axes drive throttle, brake and lean, and Space swaps direction or
			// restarts after a crash.
			if (!started) {
				if (Input.GetKeyUp (KeyCode.Escape) && !finished) {
					if(!pauseMenu.interstitialShowing){
						PauseResume ();
					} else {
						pauseMenu.CloseInterstitial ();
					}
					return;
				} else if (Input.anyKeyDown && !game_paused) {
					StartClicked ();
					return;
				} 
			}else {
				if (mtimer.isPLaying ()) {
					// Accelerating needs Vertical of at least 0.1, while any negative value
					// brakes, so small positive values do neither.
					if (Input.GetAxis("Vertical") >= 0.1f)
						Accelerate ();
					else
						StopAccelerate ();
					if (Input.GetAxis("Vertical") < 0)
						Brake ();
					else
						StopBrake ();
					if (Input.GetAxis("Horizontal") > 0)
						LeanBack ();
					else
						LeanBackEnd ();
					if (Input.GetAxis("Horizontal") < 0)
						LeanForward ();
					else
						LeanForwardEnd ();
					if (Input.GetKeyUp (KeyCode.Space))
						ChangeDirection ();
				}


				if (Input.GetKeyUp (KeyCode.Escape)) {
					if(!finished){
						if(!pauseMenu.interstitialShowing){
							PauseResume ();
						} else {
							pauseMenu.CloseInterstitial ();
						}
						return;
					}
					if(pauseMenu.isTournament ()){
						PrevLevel ();
					}
				}
				if ( crashed && Input.GetKeyUp (KeyCode.Space) && !game_paused) {
					AfterCrash ();
					return;
				} 
			} 
		}else {
			// Touch buttons call the public action methods directly; here only tilt and Escape are
			// read.
			if (touchControllManager.currentControllSheme () == GlobalVar.CONTROLL_SHEME_NONE)
				touchControllManager.setControllSheme (GlobalVar.CONTROLL_SHEME_TOUCH);

			if (mtimer.isPLaying () && accelerometer) {
				// Tilt trace: starting at 0 with a steady reading of 0.6, the value goes 0.05,
				// 0.096, 0.138, 0.176, so lean back begins on the fourth frame, once it passes
				// 0.15.
				lowPassValue = Mathf.Lerp(lowPassValue, Input.acceleration.x, LowPassFilterFactor);

				if (lowPassValue > 0.15f)
					LeanBack ();
				else
					LeanBackEnd ();
				if (lowPassValue < -0.15f)
					LeanForward ();
				else
					LeanForwardEnd ();
			}
			// Escape always returns here; once finished, it leaves to the menu only in tournament
			// mode.
			if (Input.GetKeyUp (KeyCode.Escape)) {
				if(!finished){
					if(!pauseMenu.interstitialShowing){
						PauseResume ();
					} else {
						pauseMenu.CloseInterstitial ();
					}
				} else {
					if(pauseMenu.isTournament ()){
						PrevLevel ();
					}
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// Returns early until a control scheme is chosen. With the showcase on, touch control and
	/// hidden controls, the first call only ends the camera tour and reveals the controls; started
	/// stays false, so a later call starts play. Otherwise it marks the level started and begins
	/// recording, replay playback and the timer. It then resets the bike with zero vectors and
	/// gives it control. The ad is hidden in both cases.
	/// </summary>
	public void StartClicked(){
		bool showcase = StatisticsCollector.getShowcase ();
        if (touchControllManager.currentControllSheme () == GlobalVar.CONTROLL_SHEME_NONE) {
            
            return;
        }
		if ((showcase) && (!touchControllManager.isVisible () ) &&(touchControllManager.currentControllSheme() == GlobalVar.CONTROLL_SHEME_TOUCH)) {
			cameraTarget.StopShowcase ();
			touchControllManager.StartClicked (true);
			cameraTarget.StartGame ();
			cameraTarget.target = bikebodyRight;
			
		} else {
			cameraTarget.StopShowcase ();
			started = true;
			
			touchControllManager.StartClicked (false);
			
			cameraTarget.StartGame ();
			
			recorder.StartRecord ();
			replayPlayer.Play ();
			
			mtimer.StartTimer ();
			
			currentBike.postRotate (Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, true);
			
			currentBike.setControllable (true);
			
			cameraTarget.target = bikebodyRight;
		}
		Singleton<GameServicesSingleton>.Instance.showAd (false);
	}
	
	/// <summary>
	/// Counts back flips since the scene loaded; once the count reaches 66,
	/// GlobalVar.achievement66Backflips is unlocked on each further flip.
	/// </summary>
	public void OnBackFlip(){
		backFlips++;
		Singleton<GameServicesSingleton>.Instance.checkBackFlip ();
		
		if (backFlips >= 66) {
			Singleton<GameServicesSingleton>.Instance.UnlockAchivement (GlobalVar.achievement66Backflips);
		}
	}
	
	public void OnFrontFlip(){
		frontFlips++;
		Singleton<GameServicesSingleton>.Instance.checkFrontFlip ();
	}
	
	public void setLimitsToCam(float borderLeft, float borderRight, float borderTop, float borderBottom){
		cameraTarget.setLimitsToCam (borderLeft, borderRight, borderTop, borderBottom);
	}
	
	/// <summary>
	/// Stores the level's pickup totals and subscribes to the notifications named after this
	/// object's handlers. A level with no strawberries posts the all-collected notification at
	/// once.
	/// </summary>
	public void levelReady(Vector3 startPos, int strawsToCollect, int secretsToCollect){
		
		strawberies = strawsToCollect;
		secrets = secretsToCollect;
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStrawberyCollected");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSecretCollected");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnKilled");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnFinished");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnBackFlip");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnFrontFlip");
		
		if(strawberies==0){
			NotificationCenter.DefaultCenter.PostNotification(this, "OnAllStrawberyCollected");
		}
		
		// The start position's z is replaced with the fixed bike plane depth.
		bikeRight.transform.position = 	new Vector3 (startPos.x, startPos.y, GlobalVar.BIKE_Z_POSITION);
		bikeRight.SetActive (true);
		currentBike = bikeRight.GetComponent<Bike>();

		pauseBtnGameObject.SetActive (true);

		// With the showcase on, the camera tours the level from the start position, and
		// StartClicked later points it at the bike.
		if (StatisticsCollector.getShowcase ()) {
			cameraTarget.StartLevelShowcase (startPos);
		} else {
			cameraTarget.target = bikebodyRight;
		}
		
	}
	
	/// <summary>
	/// Ignored while the bike isn't controllable, for example during a direction swap. Any active
	/// recording is stopped and tagged with the time and a finished flag.
	/// </summary>
	public void OnFinished(){
		if (!currentBike.isControllable ())
			return;
		
		if (Everyplay.IsRecording ()) {
			Everyplay.StopRecording ();
			Everyplay.SetMetadata ("leveltime", mtimer.getCurrentTime ());
			Everyplay.SetMetadata ("finished", true);
			recordBtn.normalSprite = "watch-replay";
			recordingFinished = true;
		}
		
		if( recordingFinished ){
			recordBtn.normalSprite = "watch-replay";
		}
		
		finished = true;
		
		mtimer.StopTimer ();
		
		// Outside tournaments the replay is kept only when saveFinish returns true; otherwise
		// recording just stops. In tournaments, that result is passed to SaveTournamentReplay
		// instead.
		if(!tournament){
			if(statisticsCollector.saveFinish(currentLevel, mtimer.playTime)){
				recorder.SaveReplay(StatisticsCollector.getCurrentPackStatic(), currentLevel);
			} else {
				recorder.StopRecord ();
			}
		} else {
			recorder.SaveTournamentReplay ( statisticsCollector.saveFinish (currentLevel, mtimer.playTime) ,StatisticsCollector.getCurrentPackStaticTournament (), currentLevel);
		}
		
		cameraTarget.EndGame();
		
		ShowFinished ();
		
		Singleton<GameServicesSingleton>.Instance.checkTimeAchivements (mtimer.inAirTime, mtimer.backWheelieTime, mtimer.inGameTime);
	}
	
	/// <summary>
	/// Uses the same controllable guard as OnFinished. If no recording has finished, the record
	/// button is hidden, since there is nothing to replay.
	/// </summary>
	public void OnKilled(){
		if (!currentBike.isControllable ())
			return;
		
		if (Everyplay.IsRecording ()) {
			Everyplay.StopRecording ();
			Everyplay.SetMetadata ("crashed", true);
			recordBtn.normalSprite = "watch-replay";
			recordingFinished = true;
		}
		
		if( recordingFinished ){
			recordBtn.normalSprite = "watch-replay";
		} else {
			recordBtn.gameObject.SetActive (false);
		}
		
		// crashed changes how pausing works and lets the restart inputs in Update act.
		crashed = true;
		
		statisticsCollector.saveCrash ();
		mtimer.StopTimer ();
		recorder.StopRecord ();
		currentBike.Killed ();
		
		cameraTarget.EndGame();
		
		touchControllManager.Show ( false );
		touchControllManager.showCrashLabel (true);

		Singleton<GameServicesSingleton>.Instance.checkTimeAchivements (mtimer.inAirTime, mtimer.backWheelieTime, mtimer.inGameTime);

		Singleton<GameServicesSingleton>.Instance.showAd (true);

		musicController.TurnOnOff ( false );
		
	}

	/// <summary>
	/// Restarts with the camera showcase enabled; AfterCrash restarts without it and hides the ad
	/// first.
	/// </summary>
	public void AfterCrashWithShowcase(){
		StatisticsCollector.setShowCase ( true );
		RestartLevel ();
	}
	
	public void AfterCrash(){
		StatisticsCollector.setShowCase ( false );
		Singleton<GameServicesSingleton>.Instance.showAd (false);
		RestartLevel ();
	}
	
	/// <summary>
	/// Pickups are ignored after the bike is killed or while paused, and the zero check keeps the
	/// count from going negative. Example: with 3 left, the third pickup brings it to 0 and posts
	/// all-collected once.
	/// </summary>
	public void OnStrawberyCollected(){
		if (currentBike.killed || game_paused)
			return;
		
		if(strawberies == 0 )
			return;
		
		strawberies --;
		strawberiesCollected++;
		if(strawberies == 0){ 
			NotificationCenter.DefaultCenter.PostNotification(this, "OnAllStrawberyCollected");
		}
	}
	
	/// <summary>
	/// Works like the strawberry handler but posts no completion notification, and it tells the
	/// bike about each secret.
	/// </summary>
	public void OnSecretCollected(){
		if ( currentBike.killed || game_paused)
			return;
		
		if(secrets == 0 )
			return;
		
		secrets --;
		secretsCollected++;
		currentBike.secretCollect ();
		
		
	}
	
	/// <summary>
	/// A swap request before the start starts the level instead. During play it is refused while
	/// control is off, which also keeps a second swap from overlapping the first.
	/// </summary>
	public void ChangeDirection(){
		if (!started) {
			StartClicked ();
			return;
		}
	
		if (!currentBike.isControllable ())
			return;

		StartCoroutine (PreChange () );
		
	}

	/// <summary>
	/// Takes control away and lets the bike prepare, then waits four physics steps before setting
	/// the flag that FixedUpdate acts on.
	/// </summary>
	private IEnumerator PreChange(){
		currentBike.setControllable (false);
		currentBike.WillChanging ();
		yield return new WaitForFixedUpdate ();
		yield return new WaitForFixedUpdate ();
		yield return new WaitForFixedUpdate ();
		yield return new WaitForFixedUpdate ();
		changeDirection = true;
	}
	
	/// <summary>
	/// Velocity is captured before preRotate and wheel positions after it; both are applied to the
	/// other bike once it is active. The left bike sits BIKE_MIRROR_POS_DIFFERENCE to the right of
	/// the right-facing one, and swapping back subtracts the same amount, so repeated swaps don't
	/// drift. A 180° Y rotation mirrors the bike and the negated Z angle mirrors its tilt.
	/// </summary>
	void FixedUpdate(){
		if ( changeDirection ) {
			changeDirection = false;
			
			Vector3 velTemp = currentBike.bikeBody.velocity;
			Vector3 angularVelTemp = currentBike.bikeBody.angularVelocity;
			
			currentBike.preRotate ();
			
			Vector3 backWheelTemp = currentBike.backWheel.transform.position;
			Vector3 frontWheelTemp = currentBike.frontWheel.transform.position;
			
			if (right) {
				bikeRight.SetActive(false);
				bikebodyLeft.position = new Vector3(
					bikebodyRight.position.x + GlobalVar.BIKE_MIRROR_POS_DIFFERENCE, bikebodyRight.position.y, GlobalVar.BIKE_Z_POSITION);
				bikebodyLeft.localRotation = Quaternion.Euler(0, 180, -bikebodyRight.rotation.eulerAngles.z);
				currentBike = bikeLeft.GetComponent<Bike>();
				bikeLeft.SetActive(true);
				currentBike.postRotate (backWheelTemp, frontWheelTemp, velTemp, angularVelTemp, false);
				cameraTarget.target = bikebodyLeft;
			} else {
				bikeLeft.SetActive(false);
				bikebodyRight.position = new Vector3(
					bikebodyLeft.position.x - GlobalVar.BIKE_MIRROR_POS_DIFFERENCE, bikebodyLeft.position.y, GlobalVar.BIKE_Z_POSITION);
				bikebodyRight.localRotation = Quaternion.Euler(0, 0, -bikebodyLeft.rotation.eulerAngles.z);
				currentBike = bikeRight.GetComponent<Bike>();
				bikeRight.SetActive(true);
				currentBike.postRotate (backWheelTemp, frontWheelTemp, velTemp, angularVelTemp, false);
				cameraTarget.target = bikebodyRight;
			}

			currentBike.setControllable (true);
			
			right = !right;
			cameraTarget.setDirection (right);
		}
		
		if(currentBike.isControllable ()) {
			// Engine pitch follows the rear wheel. When it spins in the driving direction
			// (negative Z for the right-facing bike, positive for the left), the target is 1 +
			// |spin| / speed; otherwise it is 1. Example: spin -20 at speed 10 targets 3. Inside
			// FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 each step moves 10% of the
			// way, from 1 to 1.2.
			if(currentBike.accelerate) {
				if (!currentBike.left) {
					if (currentBike.backWheel.angularVelocity.z >= 0)
						EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, 1, Time.deltaTime * 8.0f);
					else
						EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, ((Mathf.Abs (currentBike.backWheel.angularVelocity.z) * 1) / (currentBike.speed)) + 1, Time.deltaTime * 5);
				} else {
					//left
					if (currentBike.backWheel.angularVelocity.z <= 0)
						EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, 1, Time.deltaTime * 8.0f);
					else
						EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, ((Mathf.Abs (currentBike.backWheel.angularVelocity.z) * 1) / (currentBike.speed)) + 1, Time.deltaTime * 5);
				}
				
				
				
			} else if (currentBike.brake) {
				// Braking eases back to normal pitch faster (rate 10) than coasting (rate 2);
				// without control, the pitch snaps straight to 1.
				EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, 1, Time.deltaTime * 10.0f);
			} else {
				EngineAudioSource.pitch = Mathf.Lerp (EngineAudioSource.pitch, 1, Time.deltaTime * 2.0f);
			}
		} else {
			EngineAudioSource.pitch = 1;
		}
		
	}
	
	/// <summary>
	/// Like the other press actions, a press before the start starts the level and is otherwise
	/// dropped; the matching release methods have no such check and go straight to the bike.
	/// </summary>
	public void Brake(){
		if (!started) {
			StartClicked ();
			return;
		}
		
		currentBike.Brakes ();
	}
	
	public void StopBrake(){
		currentBike.StopBrakes ();
	}
	
	public void Accelerate(){
		if (!started) {
			StartClicked ();
			return;
		}
		currentBike.Accelerates ();
		
	}
	
	public void StopAccelerate(){
		currentBike.StopAccelerates ();
	}
	
	public void LeanBack(){
		if (!started) {
			StartClicked ();
			return;
		}
		currentBike.LeanBacks ();
	}

	public void LeanBackEnd(){
		currentBike.LeanBackEnds ();
	}
	
	public void LeanForward(){
		if (!started) {
			StartClicked ();
			return;
		}
		currentBike.LeanForwards ();
	}
	
	public void LeanForwardEnd(){
		currentBike.LeanForwardEnds ();
	}
	
	/// <summary>
	/// Saves this attempt's timers, flips and pickups before reloading the same scene, since the
	/// reload discards these fields; the restart itself is counted too.
	/// </summary>
	public void RestartLevel(){
		loadingScreen.SetActive (true);
		
		statisticsCollector.saveTimers (mtimer.inAirTime, mtimer.frontWheelieTime, mtimer.backWheelieTime, mtimer.inGameTime);
		statisticsCollector.saveFlips (frontFlips, backFlips);
		statisticsCollector.saveCoinsSecrets (strawberiesCollected, secretsCollected);
		
		statisticsCollector.saveRestart ();
		Application.LoadLevelAsync (Application.loadedLevel);
	}
	
	/// <summary>
	/// Does nothing in tournaments. Stores the next level number, which Start reads after the same
	/// scene reloads with the showcase on.
	/// </summary>
	public void NextLevel(){
		if(!tournament){
			loadingScreen.SetActive (true);

			statisticsCollector.saveTimers (mtimer.inAirTime, mtimer.frontWheelieTime, mtimer.backWheelieTime, mtimer.inGameTime);
			statisticsCollector.saveFlips (frontFlips, backFlips);
			statisticsCollector.saveCoinsSecrets (strawberiesCollected, secretsCollected);

			currentLevel ++;
			statisticsCollector.setLevelNext (currentLevel);


			StatisticsCollector.setShowCase( true );
			
			Application.LoadLevelAsync (Application.loadedLevel);
		}
	}
	
	
	/// <summary>
	/// Restores the system sleep setting that Start overrode, saves statistics, and loads the main
	/// menu or the tournament scene.
	/// </summary>
	public void PrevLevel(){
		loadingScreen.SetActive (true);
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		statisticsCollector.saveTimers (mtimer.inAirTime, mtimer.frontWheelieTime, mtimer.backWheelieTime, mtimer.inGameTime);
		statisticsCollector.saveFlips (frontFlips, backFlips);
		statisticsCollector.saveCoinsSecrets (strawberiesCollected, secretsCollected);
		statisticsCollector.setFromGame ();
		
		StatisticsCollector.setShowCase( true );
		if(!tournament){
			Application.LoadLevelAsync ( GlobalVar.SCENE_MAIN_MENU );
		} else {
			Application.LoadLevelAsync ( GlobalVar.SCENE_TOURNAMENT );
		}
	}
	
	
	
	/// <summary>
	/// Freezes the finished run: hides the play controls, pauses the bike, mutes engine and music,
	/// and opens the menu in finish mode, which passes null where the pause screen gets its stats
	/// array.
	/// </summary>
	private void ShowFinished(){
		pauseBtnGameObject.SetActive ( false );
		recordBtn.gameObject.SetActive (false);
		mtimer.Hide (true);
		touchControllManager.Show (false);
		currentBike.Pause (true);
		pauseMenu.gameObject.SetActive (true);
		
		Singleton<GameServicesSingleton>.Instance.showAd (true);
		
		EngineAudioSource.volume = 0;
		
		musicController.TurnOnOff ( false );
		
		if(!tournament){

			pauseMenu.Init (false, mtimer.getCurrentTime(), GlobalLevelVars.getLevelName(currentLevel, StatisticsCollector.getCurrentPackStatic()), 
			                currentLevel, levelController.getBestTime(), mtimer.getCurrentTimeFloat(), secrets, 
			                touchControllManager.currentControllSheme(), statisticsCollector.getUserLevelRecord(currentLevel, statisticsCollector.current_pack), 
			                null, thumbPath, recordingFinished );
		} else {
			pauseMenu.InitTournament (false, mtimer.getCurrentTime(), GlobalLevelVars.getLevelName(currentLevel, StatisticsCollector.getCurrentPackStaticTournament()), 
			                currentLevel, mtimer.getCurrentTimeFloat(), secrets, 
			                touchControllManager.currentControllSheme(), statisticsCollector.getUserLevelRecord(currentLevel, statisticsCollector.current_pack), 
			                null, thumbPath, recordingFinished );
		}
		
	}
	
	/// <summary>
	/// Toggles pause. game_paused is flipped only at the end, so every test inside reads the state
	/// from before the call.
	/// </summary>
	public void PauseResume(){
		if (!game_paused) {
			
			EngineAudioSource.volume = 0;
			
			musicController.TurnOnOff ( false );
			
			PauseResumeRecord ( true );
			
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
			// After a crash there is no running bike or timer to pause, so only the crash label
			// and timer display are hidden.
			if (crashed) {
				touchControllManager.showCrashLabel ( false );
				mtimer.Hide (true);
			} else{
				if(started){
					currentBike.Pause ( true );
					mtimer.PauseTimer ();
				} else {
					touchVis = touchControllManager.isVisible ();
				}
				touchControllManager.ShowStartLabel (false);
				touchControllManager.Show (false);
			}
			
			recordBtn.gameObject.SetActive (false);
			
			pauseMenu.gameObject.SetActive (true);
			
			// The stats array holds front flips, back flips, strawberries collected and the
			// level's total strawberry count, in that order.
			if(!tournament){
				pauseMenu.Init (true, mtimer.getCurrentTime(), GlobalLevelVars.getLevelName(currentLevel, StatisticsCollector.getCurrentPackStatic()), 
				                currentLevel, levelController.getBestTime(), mtimer.getCurrentTimeFloat(), secrets,
				                touchControllManager.currentControllSheme(), statisticsCollector.getUserLevelRecord(currentLevel, statisticsCollector.current_pack), 
				                new int[]{frontFlips, backFlips, strawberiesCollected, levelController.StrawsCount()},
				                thumbPath, recordingFinished);
			} else {
				pauseMenu.InitTournament (true, mtimer.getCurrentTime(), GlobalLevelVars.getLevelName(currentLevel, StatisticsCollector.getCurrentPackStaticTournament()), 
				                          currentLevel, mtimer.getCurrentTimeFloat(), secrets,
				                          touchControllManager.currentControllSheme(), statisticsCollector.getUserLevelRecord(currentLevel, StatisticsCollector.getCurrentPackStaticTournament()), 
				                          new int[]{frontFlips, backFlips, strawberiesCollected, levelController.StrawsCount()},
				                          thumbPath, recordingFinished);
			}
			
			pauseBtn.normalSprite = "play";
			
			Singleton<GameServicesSingleton>.Instance.showAd (true);
			
		} else {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			pauseMenu.gameObject.SetActive (false);
			
			pauseBtn.normalSprite = "pause";

			// On resume the record button returns only if recording is allowed, and after a crash
			// only when a finished recording can be replayed.
			if (recordingEnabled) {
				if (crashed) {
					if(recordingFinished){
						recordBtn.gameObject.SetActive (true);
					}
				} else {
					recordBtn.gameObject.SetActive (true);
				}
			} 

			if(crashed){
				touchControllManager.showCrashLabel (true);
				mtimer.Hide (false);
			} else {
				// Resuming before the start uses touchVis: the start label comes back if the
				// showcase was waiting under touch control with the controls hidden; otherwise the
				// controls reappear.
				if(!started){

					if ( StatisticsCollector.getShowcase () && (!touchVis) && (touchControllManager.currentControllSheme() == GlobalVar.CONTROLL_SHEME_TOUCH)) {
						touchControllManager.ShowStartLabel (true);
					} else {
						touchControllManager.Show (true);
					}
					
				} else {
					touchControllManager.Show (true);
					currentBike.Pause ( false );
					mtimer.ResumeTimer ();
				}
				Singleton<GameServicesSingleton>.Instance.showAd (false);
			}
			
			// Restores engine volume to 0.9 only when sound effects are on; pausing had set it to
			// 0.
			if(StatisticsCollector.isSfxEnabled())
				EngineAudioSource.volume = 0.9f;
			
			PauseResumeRecord ( false );
			
			musicController.TurnOnOff ( StatisticsCollector.isMusicEnabled() );
			
		}
		
		game_paused = !game_paused;
	}
	
	
}
