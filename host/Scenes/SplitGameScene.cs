// The SplitGame scene: two riders race on the level stored for split play, each on bikes
// instantiated from their own prefabs, with a camera for each half of the screen, one timer,
// touch pads for both riders and the pause/finish menu, wired as the scene file wires them.
using UnityEngine;

public static class SplitGameScene
{
	// The bike prefabs are stored active, as prefab assets are: the controller hides the clones it
	// does not put in play.
	static GameObject Prefab(string name, bool left, Timer timer, bool player2)
	{
		return PlayerLoop.Prefab(Parts.Bike(name, left, timer, true, player2).gameObject);
	}

	public static void Build()
	{
		GameObject go = Parts.Node("SplitGameController");
		go.AddComponent<PadController>();
		Timer timer = go.AddComponent<Timer>();
		SplitGameController split = go.AddComponent<SplitGameController>();
		split.statisticsCollector = go.AddComponent<StatisticsCollector>();
		split.EngineAudioSource = go.AddComponent<AudioSource>();
		split.EngineAudioSourcePlayer2 = go.AddComponent<AudioSource>();
		split.forceKeyboardControlls = GlobalVar.forceKeyboardControlls;
		split.readySetGoSound = Parts.Clip("readysetgo");

		split.levelController = Parts.Level(null, split);

		split.bikeRightPrefab = Prefab("BikeRight", false, timer, false);
		split.bikeLeftPrefab = Prefab("BikeLeft", true, timer, false);
		split.bikeRight2Prefab = Prefab("BikeRightPlayer2", false, timer, true);
		split.bikeLeft2Prefab = Prefab("BikeLeftPlayer2", true, timer, true);

		// The top half follows rider 1; the bottom camera covers the lower half and is switched on
		// by the controller once the level is ready.
		split.cameraTarget = Parts.CameraRig("TopCamera", true);
		split.cameraTargetPlayer2 = Parts.CameraRig("BottomCamera", true);
		Camera bottom = split.cameraTargetPlayer2.GetComponent<Camera>();
		bottom.rect = new Rect(0, 0, 1, 0.5f);
		bottom.enabled = false;
		split.musicController = Parts.Music();

		Transform ui = Parts.Node("UI").transform;
		timer.label = Parts.Label("TimerLabel", ui, "00:00.000");
		split.divider = Parts.Node("Divider", ui);
		split.divider.AddComponent<UISprite>().spriteName = "divider";
		split.controllShowcase = new GameObject[] {
			Parts.Label("ShowcaseP1", ui, "Rider 1: W gas, S brake, A/D lean, LeftShift or E turn", false).gameObject,
			Parts.Label("ShowcaseP2", ui, "Rider 2: arrows gas, brake and lean, RightShift or Return turn", false).gameObject };
		split.pauseBtn = Parts.Button("PauseButton", ui, "pause", split, "PauseResume", false);
		split.pauseBtnGameObject = split.pauseBtn.gameObject;
		split.recordBtn = Parts.Button("RecordButton", ui, "record", null, null);
		split.recordBtnLabel = Parts.Label("RecordLabel", split.recordBtn.transform, "REC", false).gameObject;

		TouchControllManager touch = Parts.Touch(ui, split);
		Transform t = touch.transform;
		touch.rightHandObjects = touch.rightHandObjectsIpad = new GameObject[] {
			touch.rightHandObjects[0], Parts.Pad("RightHandPlayer2", t, split, true, "Player2") };
		touch.leftHandObjects = touch.leftHandObjectsIpad = new GameObject[] {
			touch.leftHandObjects[0], Parts.Pad("LeftHandPlayer2", t, split, true, "Player2") };
		// The small crash labels are the tap targets that bring each rider back.
		touch.crashSplitsmall[0].AddComponent<UIButton>().onClick.Add(new EventDelegate(split, "RestartPlayer1"));
		touch.crashSplitsmall[1].AddComponent<UIButton>().onClick.Add(new EventDelegate(split, "RestartPlayer2"));
		split.touchControllManager = touch;
		split.pauseMenu = Parts.Menu(ui, split);
		split.loadingScreen = Parts.Label("Loading", ui, "Loading...", false).gameObject;
	}
}
