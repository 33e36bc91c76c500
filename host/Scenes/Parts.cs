// Builders shared by the game scenes (Game, TournamentGame, SplitGame): the level with its entity
// prefabs, a bike with its rider, the ghost parts, the camera rig, the touch controls, the
// pause/finish menu and small UI pieces, each wired as the engine's inspector wires a scene file.
using UnityEngine;

public static class Parts
{
	public static GameObject Node(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>An object placed at a local position under its parent.</summary>
	public static GameObject Node(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = Node(name, parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static UILabel Label(string name, Transform parent, string text, bool active = true)
	{
		UILabel label = Node(name, parent, active).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A button showing sprite whose OnClick calls target's method of that name (none if target is null).
	/// </summary>
	public static UIButton Button(string name, Transform parent, string sprite, MonoBehaviour target, string method, bool active = true)
	{
		GameObject go = Node(name, parent, active);
		go.AddComponent<UISprite>();
		UIButton button = go.AddComponent<UIButton>();
		button.normalSprite = sprite;
		if (target != null)
			button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	/// <summary>A button captioned by its own label, its click list wired to the method.</summary>
	public static UILabel TextButton(string name, Transform parent, string caption, MonoBehaviour target, string method)
	{
		UILabel label = Label(name, parent, caption);
		label.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return label;
	}

	public static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>A particle effect prefab, out of the scene until a script instantiates it.</summary>
	public static GameObject Effect(string name)
	{
		GameObject go = Node(name);
		go.AddComponent<ParticleSystem>();
		return PlayerLoop.Prefab(go);
	}

	static GameObject Item(string name, string tag, bool trigger)
	{
		GameObject go = Node(name);
		go.tag = tag;
		go.AddComponent<SpriteRenderer>();
		if (trigger)
			go.AddComponent<Collider>();
		return PlayerLoop.Prefab(go);
	}

	static GameObject Collectable(string name, bool secret)
	{
		GameObject go = Item(name, "Untagged", true);
		CollectableItem item = go.AddComponent<CollectableItem>();
		item.secret = secret;
		item.effect = Effect(name + "Effect");
		item.soundfx = Clip(name);
		return go;
	}

	/// <summary>
	/// The level object "Level" (PolygonTester, sub-levels Blocks, Background, Items, Edges, Layers),
	/// the sky "Sky" (inactive until the level sets it) and the prefabs the level places: Start,
	/// Finish (grey and still until all strawberries are collected), Strawberry, Wrecker (tag
	/// Wreckler), Checkpoint, Secret, and the trees Tree1 and Tree2. Give one controller, the other null.
	/// </summary>
	public static PolygonTester Level(GameController game, SplitGameController split)
	{
		GameObject go = Node("Level");
		PolygonTester level = go.AddComponent<PolygonTester>();
		level.gameController = game;
		level.splitGameController = split;
		level.groundMat = new PhysicMaterial("ground");
		string[] subs = { "Blocks", "Background", "Items", "Edges", "Layers" };
		level.subLevel = new Transform[subs.Length];
		for (int i = 0; i < subs.Length; i++)
			level.subLevel[i] = Node(subs[i], go.transform).transform;

		level.skyGameObject = Node("Sky", null, false);
		level.customSkyRenderer = level.skyGameObject.AddComponent<MeshRenderer>();

		GameObject finish = Item("Finish", "Finish", true);
		FinishItem item = finish.AddComponent<FinishItem>();
		item.sprite = finish.GetComponent<SpriteRenderer>();
		item.sprite.color = new Color(0.5f, 0.5f, 0.5f, 0.6f);
		item.effect = Effect("FinishEffect");
		item.soundfx = Clip("finish");
		RotateObject spin = finish.AddComponent<RotateObject>();
		spin.axisSpeed = new Vector3(0, 90, 0);
		spin.enabled = false;

		level.StartFinishOtherObjects = new GameObject[] {
			Item("Start", "Untagged", false), finish, Collectable("Strawberry", false),
			Item("Wrecker", "Wreckler", true), Item("Checkpoint", "Untagged", false), Collectable("Secret", true) };
		level.trees = new GameObject[] { Item("Tree1", "Untagged", false), Item("Tree2", "Untagged", false) };
		return level;
	}

	static Rigidbody Limb(string name, Transform bike, float y)
	{
		GameObject go = Node(name, bike);
		go.transform.localPosition = new Vector3(-0.2f, y, 0);
		go.AddComponent<SpriteRenderer>();
		return go.AddComponent<Rigidbody>();
	}

	static HingeJoint Hinge(Rigidbody limb, bool spring)
	{
		HingeJoint hinge = limb.gameObject.AddComponent<HingeJoint>();
		hinge.useSpring = spring;
		hinge.spring = new JointSpring { spring = 50f, damper = 5f };
		return hinge;
	}

	static Rigidbody Wheel(string name, Transform bike, float x, GameObject effect, bool player2, out wheelCollisionStay status)
	{
		GameObject go = Node(name, bike);
		go.tag = bike.tag;
		go.transform.localPosition = new Vector3(x, -0.5f, 0);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Collider>();
		status = go.AddComponent<wheelCollisionStay>();
		status.player2 = player2;
		status.effect = effect;
		status.soundfx = Clip("crash");
		return go.AddComponent<Rigidbody>();
	}

	/// <summary>
	/// A bike whose root object (the body, tag Player or Player2) holds Bike, its Rigidbody and
	/// CustomPlayer (CustomPlayerSplit when split). Parts: BackWheel, FrontWheel (wheelCollisionStay
	/// each), Frame, Smoke, Torso, Arm, UpperLeg, LowerLeg, Head with Helmet and HeadFire (inactive),
	/// Ragdoll (inactive). A left bike is turned half round Y. The split scene makes it a prefab.
	/// </summary>
	public static Bike Bike(string name, bool left, Timer timer, bool split, bool player2 = false)
	{
		GameObject go = Node(name);
		go.tag = player2 ? "Player2" : "Player";
		Transform t = go.transform;
		Bike bike = go.AddComponent<Bike>();
		bike.bikeBody = go.AddComponent<Rigidbody>();
		bike.left = left;
		bike.mtimer = timer;
		GameObject crash = Effect("CrashEffect");
		bike.backWheel = Wheel("BackWheel", t, -0.8f, crash, player2, out bike.backWheelStatus);
		bike.frontWheel = Wheel("FrontWheel", t, 0.8f, crash, player2, out bike.frontWheelStatus);
		SpriteRenderer frame = Node("Frame", t).AddComponent<SpriteRenderer>();
		bike.smoke = Node("Smoke", t).AddComponent<ParticleSystem>();

		Rigidbody torso = Limb("Torso", t, 0.9f), arm = Limb("Arm", t, 1.1f);
		Rigidbody upper = Limb("UpperLeg", t, 0.5f), lower = Limb("LowerLeg", t, 0.2f), head = Limb("Head", t, 1.6f);
		bike.playerTorso = torso;
		bike.leanHingeJoints = new HingeJoint[] { Hinge(torso, true), Hinge(arm, true) };
		bike.upperleg = Hinge(upper, true);
		bike.lowerleg = lower.gameObject;
		bike.humanBikeConnectJoints = new Joint[] { Hinge(arm, false), Hinge(lower, true), Hinge(lower, false) };
		bike.bodyParts = new Rigidbody[] { torso, arm, upper, lower, head };
		bike.humanBody = new GameObject[] { Node("Ragdoll", t, false) };
		SpriteRenderer helmet = Node("Helmet", head.transform).AddComponent<SpriteRenderer>();
		bike.headFireGameObject = Node("HeadFire", head.transform, false);

		SpriteRenderer back = bike.backWheel.GetComponent<SpriteRenderer>(), front = bike.frontWheel.GetComponent<SpriteRenderer>();
		if (!split)
		{
			CustomPlayer custom = go.AddComponent<CustomPlayer>();
			custom.body = frame;
			custom.backWheel = back;
			custom.frontWheel = front;
			custom.helmet = helmet;
		}
		else
		{
			CustomPlayerSplit custom = go.AddComponent<CustomPlayerSplit>();
			custom.body = new SpriteRenderer[] { frame, frame };
			custom.backWheel = new SpriteRenderer[] { back, back };
			custom.frontWheel = new SpriteRenderer[] { front, front };
			custom.helmet = new SpriteRenderer[] { helmet, helmet };
		}
		// Turned once its parts are on, so that they turn with the body as in the prefab.
		if (left)
			t.rotation = Quaternion.Euler(0, 180, 0);
		return bike;
	}

	/// <summary>The parts Recorder samples, in its order: body, back wheel, front wheel, torso.</summary>
	public static GameObject[] Sampled(Bike bike)
	{
		return new GameObject[] { bike.gameObject, bike.backWheel.gameObject, bike.frontWheel.gameObject, bike.playerTorso.gameObject };
	}

	/// <summary>Inactive ghost parts for ReplayPlayer, matching Sampled: name+Body, BackWheel, FrontWheel, Torso.</summary>
	public static GameObject[] Ghost(string name, Transform parent)
	{
		string[] parts = { "Body", "BackWheel", "FrontWheel", "Torso" };
		GameObject[] ghost = new GameObject[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			ghost[i] = Node(name + parts[i], parent, false);
			ghost[i].tag = "ReplayGame";
		}
		return ghost;
	}

	/// <summary>A camera "name" with SmoothFollow under its parent "name"+Rig, which the follow moves.</summary>
	public static SmoothFollow CameraRig(string name, bool splitscreen)
	{
		GameObject cam = Node(name, Node(name + "Rig").transform);
		cam.transform.localPosition = new Vector3(2f, 0.54f, 0);
		cam.AddComponent<Camera>().orthographicSize = 5.7f;
		SmoothFollow follow = cam.AddComponent<SmoothFollow>();
		follow.splitscreen = splitscreen;
		return follow;
	}

	/// <summary>
	/// A set of touch buttons (inactive container) calling the controller's Accelerate/StopAccelerate
	/// family; suffix picks a rider's methods (e.g. "Player2"). Hold buttons call the press method on
	/// click; the release is the matching Stop/End method.
	/// </summary>
	public static GameObject Pad(string name, Transform parent, MonoBehaviour c, bool lean, string suffix = "")
	{
		Transform t = Node(name, parent, false).transform;
		Button("Accelerate" + suffix, t, "gas", c, "Accelerate" + suffix);
		Button("Brake" + suffix, t, "brake", c, "Brake" + suffix);
		if (lean)
		{
			Button("LeanBack" + suffix, t, "lean-back", c, "LeanBack" + suffix);
			Button("LeanForward" + suffix, t, "lean-forward", c, "LeanForward" + suffix);
		}
		Button("ChangeDirection" + suffix, t, "turn", c, "ChangeDirection" + suffix);
		return t.gameObject;
	}

	static GameObject[] Labels(Transform parent, string text, params string[] names)
	{
		GameObject[] r = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
			r[i] = Label(names[i], parent, text, false).gameObject;
		return r;
	}

	/// <summary>
	/// "Controls" with TouchControllManager: the button sets Tilt (accelerometer: no lean buttons),
	/// RightHand and LeftHand, StartLabel (a click calls StartClicked), CrashRestart (touch, calls
	/// AfterCrash), CrashLabel (keyboard/gamepad), Training hints with their scale tweens, and the
	/// split labels CrashP1/P2/Both, CrashP1Small/P2Small, FinishP1/P2, ReadyP1/P2, all hidden.
	/// </summary>
	public static TouchControllManager Touch(Transform parent, MonoBehaviour c)
	{
		Transform t = Node("Controls", parent).transform;
		TouchControllManager touch = t.gameObject.AddComponent<TouchControllManager>();
		touch.accelObjects = new GameObject[] { Pad("Tilt", t, c, false) };
		touch.rightHandObjects = touch.rightHandObjectsIpad = new GameObject[] { Pad("RightHand", t, c, true) };
		touch.leftHandObjects = touch.leftHandObjectsIpad = new GameObject[] { Pad("LeftHand", t, c, true) };

		UILabel start = Label("StartLabel", t, "Press any key to start", false);
		start.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(c, "StartClicked"));
		touch.startLabel = start.gameObject;
		touch.crashPcUILabel = Label("CrashLabel", t, "Press Space to restart", false);
		touch.crashButtons = new GameObject[] { Button("CrashRestart", t, "restart", c, "AfterCrash", false).gameObject, touch.crashPcUILabel.gameObject };

		touch.training = touch.trainingIpad = touch.trainingPc = new GameObject[] {
			Label("TrainingGas", t, "Hold to ride", false).gameObject, Label("TrainingLean", t, "Tilt to lean", false).gameObject };
		touch.accelTweenScale = new TweenScale[2];
		for (int i = 0; i < 2; i++)
		{
			TweenScale tween = touch.training[i].AddComponent<TweenScale>();
			tween.to = new Vector3(1.2f, 1.2f, 1f);
			tween.style = TweenScale.Style.PingPong;
			touch.accelTweenScale[i] = tween;
		}

		touch.crashSplit = Labels(t, "Crashed!", "CrashP1", "CrashP2", "CrashBoth");
		touch.crashSplitsmall = Labels(t, "Tap to restart", "CrashP1Small", "CrashP2Small");
		touch.finishSplit = Labels(t, "Finished!", "FinishP1", "FinishP2");
		touch.readyStartGoLabels = new UILabel[] { Label("ReadyP1", t, "", false), Label("ReadyP2", t, "", false) };
		return touch;
	}

	/// <summary>
	/// The pause/finish screen "PauseMenu" (inactive): labels Title, RunTime, LevelName, LevelNumber,
	/// BestTime, RecordTime, Secrets, Stats (Flips, Strawberries), NewRecord, GamepadHints, Thumbnail,
	/// buttons Resume, NextLevel, RestartLevel, ToMenu, Replay calling the controller, and an
	/// Interstitial (hidden) whose CloseAd button closes it.
	/// </summary>
	public static PauseMenu Menu(Transform parent, MonoBehaviour c)
	{
		Transform t = Node("PauseMenu", parent, false).transform;
		PauseMenu menu = t.gameObject.AddComponent<PauseMenu>();
		menu.titleLabel = Label("Title", t, "");
		menu.timeLabel = Label("RunTime", t, "");
		menu.levelNameLabel = Label("LevelName", t, "");
		menu.levelLabel = Label("LevelNumber", t, "");
		menu.bestTimeLabel = Label("BestTime", t, "");
		menu.recordLabel = Label("RecordTime", t, "");
		menu.secretsLabel = Label("Secrets", t, "");
		menu.statsPanel = Node("Stats", t);
		menu.flipsLabel = Label("Flips", menu.statsPanel.transform, "");
		menu.strawberriesLabel = Label("Strawberries", menu.statsPanel.transform, "");
		menu.newRecord = Label("NewRecord", t, "New record!").gameObject;
		menu.gamepadHints = Label("GamepadHints", t, "Start or B: resume").gameObject;
		menu.thumbnail = Node("Thumbnail", t, false);
		menu.thumbnail.AddComponent<UISprite>().spriteName = "thumbnail";
		menu.resumeButton = Button("Resume", t, "play", c, "PauseResume").gameObject;
		menu.nextButton = Button("NextLevel", t, "next", c, "NextLevel").gameObject;
		Button("RestartLevel", t, "restart", c, "RestartLevel");
		Button("ToMenu", t, "menu", c, "PrevLevel");
		menu.replayButton = Button("Replay", t, "watch-replay", c, "ShareReplay").gameObject;
		menu.interstitial = Node("Interstitial", t, false);
		Button("CloseAd", menu.interstitial.transform, "close", menu, "CloseInterstitial");
		return menu;
	}

	public static MusicController Music()
	{
		GameObject go = Node("Music");
		MusicController music = go.AddComponent<MusicController>();
		music.music = go.AddComponent<AudioSource>();
		music.tracks = new AudioClip[] { Clip("track1"), Clip("track2") };
		return music;
	}
}
