// The Game scene (and TournamentGame, the same scene with GameController's tournament on): one
// rider on the stored level, with ghost replay, screen recording, touch controls and the
// pause/finish menu, wired as the scene file wires them.
using UnityEngine;

public static class GameScene
{
	/// <summary>A tilt build leans by the accelerometer; its touch controls are then the Tilt set.</summary>
	public static bool tilt;

	public static void Build(bool tournament)
	{
		GameObject go = Parts.Node("GameController");
		go.AddComponent<PadController>();
		Timer timer = go.AddComponent<Timer>();
		Recorder recorder = go.AddComponent<Recorder>();
		ReplayPlayer replay = go.AddComponent<ReplayPlayer>();
		GameController game = go.AddComponent<GameController>();
		game.statisticsCollector = go.AddComponent<StatisticsCollector>();
		game.EngineAudioSource = go.AddComponent<AudioSource>();
		game.tournament = tournament;
		game.accelerometer = tilt;

		game.levelController = Parts.Level(game, null);

		Bike right = Parts.Bike("BikeRight", false, timer, false);
		Bike left = Parts.Bike("BikeLeft", true, timer, false);
		game.bikeRight = right.gameObject;
		game.bikebodyRight = right.transform;
		game.bikeLeft = left.gameObject;
		game.bikebodyLeft = left.transform;
		recorder.rightbike = Parts.Sampled(right);
		recorder.leftbike = Parts.Sampled(left);

		Transform ghost = Parts.Node("Ghost").transform;
		replay.rightbike = Parts.Ghost("GhostRight", ghost);
		replay.leftbike = Parts.Ghost("GhostLeft", ghost);
		replay.game = true;
		// One ghost frame per Recorder sample (every 0.2 s), so the ghost rides in real time.
		replay.playSpeed = 0.2f;

		game.cameraTarget = Parts.CameraRig("MainCamera", false);
		game.musicController = Parts.Music();

		Transform ui = Parts.Node("UI").transform;
		timer.label = Parts.Label("TimerLabel", ui, "00:00.000");
		game.pauseBtn = Parts.Button("PauseButton", ui, "pause", game, "PauseResume", false);
		game.pauseBtnGameObject = game.pauseBtn.gameObject;
		game.recordBtn = Parts.Button("RecordButton", ui, "record", game, "StartStopRecord");
		game.recordBtnLabel = Parts.Label("RecordLabel", game.recordBtn.transform, "REC", false).gameObject;
		game.recordBtn.gameObject.AddComponent<EveryPlayMyController>();
		game.touchControllManager = Parts.Touch(ui, game);
		game.pauseMenu = Parts.Menu(ui, game);
		game.loadingScreen = Parts.Label("Loading", ui, "Loading...", false).gameObject;
	}
}
