// The Game and TournamentGame scenes (the level built from XML, a ride from start to finish,
// ghost replay, screen recording, the tournament ride) and the rules they rest on.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
	static Vector3 Pos(string name) { return Program.Find(name).transform.position; }
	static Timer Timer() { return TestScene.Get<Timer>("GameController"); }
	/// <summary>
	/// BikeRight is the bike active at the start; BikeLeft is its mirror, active after Space.
	/// </summary>
	static Bike Bike(string name = "BikeRight") { return TestScene.Get<Bike>(name); }

	/// <summary>A fresh save folder holding one file, then the Game scene loaded on it; returns the folder.</summary>
	static string LoadWith(string file, string text, bool keyboard = true)
	{
		string dir = TestScene.Fresh(keyboard);
		File.WriteAllText(Path.Combine(dir, file), text);
		// The file is written before the scene loads, so the scene's scripts find it when they
		// start.
		PlayerLoop.LoadScene("Game");
		return dir;
	}

	/// <summary>
	/// Touches the strawberry name once for each strawberry under Items, a frame apart, because the
	/// finish arms only after the last one; the 12 frames after the finish touch bring up the end
	/// screen.
	/// </summary>
	static void CollectAndFinish()
	{
		int n = 0;
		foreach (Transform t in Program.Find("Items").transform)
			if (t.name == "Strawberry(Clone)") n++;
		for (int i = 0; i < n; i++)
			TestScene.Run("touch Strawberry(Clone) Player", "frames 1");
		TestScene.Run("touch Finish(Clone) Player", "frames 12");
	}

	// A replay frame as Recorder writes it: time, side (0 right, 1 left), then the four parts'
	// positions and z rotations.
	static string Frame(int side, float x)
	{
		// Every part lies at the same x: the body at y 2, two parts at 1.5 and the last at 3, with
		// all rotations 0. The leading '+' is what a saved replay is split on.
		return "\n+0," + side + "|" + x + ",2,0|" + x + ",1.5,0|" + x + ",1.5,0|" + x + ",3,0|0|0|0|0|";
	}

	// n right-side frames, one unit apart.
	static string Frames(int n)
	{
		string text = "";
		// Frame i puts the ghost at x = i, so the ghost's x tells how many frames it has played.
		for (int i = 0; i < n; i++)
			text += Frame(0, i);
		return text;
	}

	[Fact]
	public void TheStoredLevelIsBuiltFromItsXmlAndTheBikeStandsAtTheStart()
	{
		TestScene.Load("Game");
		// Level 0 of pack 0: the four border walls (built first), one ground block, one background block.
		Transform blocks = Program.Find("Blocks").transform;
		// Five blocks: the four border walls, then the ground block at index 4.
		Assert.Equal(5, blocks.childCount);
		Assert.Equal(1, Program.Find("Background").transform.childCount);
		Vector3[] leftWall = blocks.GetChild(0).GetComponent<MeshFilter>().mesh.vertices;
		// Vertex 0 of the left wall lies at (-20, 25) and vertex 2 at (-15, -20).
		Assert.Equal(new Vector3(-20, 25, 0), leftWall[0]);
		Assert.Equal(new Vector3(-15, -20, 0), leftWall[2]);
		// The ground block's mesh has 8 vertices, and its first child carries the ground tag.
		Assert.Equal(8, blocks.GetChild(4).GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Equal(GlobalVar.TAG_GROUND, blocks.GetChild(4).GetChild(0).gameObject.tag);

		Assert.Equal(new Vector3(0, 1.25f, 0), Pos("Start(Clone)"));
		Assert.Equal(new Vector3(36, 0.75f, 0), Pos("Finish(Clone)"));
		var items = new List<string>();
		foreach (Transform t in Program.Find("Items").transform)
			items.Add(t.name);
		// The tree is either prefab, picked at random.
		Assert.Equal(new[] { "Strawberry(Clone)", "Strawberry(Clone)", "Secret(Clone)", "Checkpoint(Clone)" }, items.GetRange(0, 4));
		Assert.StartsWith("Tree", items[4]);
		// The first strawberry stands at z -0.4, off the z 0 plane the blocks lie in.
		Assert.Equal(new Vector3(8, 1.5f, -0.4f), Program.Find("Items").transform.GetChild(0).position);

		Assert.True(TestScene.Active("BikeRight"));
		Assert.False(TestScene.Active("BikeLeft"));
		// The ride begins with only the right bike active, at (0, 2, 0), 0.75 above the start
		// marker at y 1.25.
		Assert.Equal(new Vector3(0, 2, 0), Pos("BikeRight"));
		Assert.Equal("Press any key to start", TestScene.Text("StartLabel"));
		Assert.True(TestScene.Active("StartLabel"));
	}

	[Fact]
	public void ARideStartsOnAKeyArmsTheFinishWithTheLastStrawberryAndSavesTheRecordAndReplay()
	{
		string dir = TestScene.Load("Game");
		// Any key starts the ride; ten frames later the timer runs and shows a non-zero time, and
		// the camera follows the right bike.
		TestScene.Run("tap W", "frames 10");
		Assert.True(Timer().isPLaying());
		Assert.NotEqual("00:00.000", TestScene.Text("TimerLabel"));
		Assert.True(Bike().isControllable());
		Assert.Same(Program.Find("BikeRight").transform, TestScene.Get<SmoothFollow>("MainCamera").target);

		// A finish touched before both strawberries are taken opens no end menu. One strawberry
		// leaves the finish still; the second sets it rotating, with full green.
		TestScene.Run("touch Finish(Clone) Player", "frames 1", "touch Strawberry(Clone) Player", "frames 1");
		Assert.False(TestScene.Active("PauseMenu"));
		Assert.False(TestScene.Get<RotateObject>("Finish(Clone)").enabled);
		TestScene.Run("touch Strawberry(Clone) Player", "frames 1");
		Assert.True(TestScene.Get<RotateObject>("Finish(Clone)").enabled);
		Assert.True(TestScene.Get<SpriteRenderer>("Finish(Clone)").color.g >= 1f);

		// Twelve frames after the armed finish the end screen shows Finished, and this first
		// ride's time is also the record.
		TestScene.Run("touch Finish(Clone) Player", "frames 12");
		Assert.False(Timer().isPLaying());
		Assert.Equal("Finished", TestScene.Text("Title"));
		string time = TestScene.Text("RunTime");
		Assert.Equal(time, TestScene.Text("RecordTime"));
		Assert.Equal("First Ride", TestScene.Text("LevelName"));
		Assert.Equal("00:25.500", TestScene.Text("BestTime"));
		Assert.True(TestScene.Active("NewRecord"));
		string saves = File.ReadAllText(Path.Combine(dir, "saves.json"));
		// The record is saved under the digits 00 as the timer's playTime, together with one
		// finish and one level of pack progress.
		Assert.Contains("\"stat_level_record00\":" + Timer().playTime, saves);
		Assert.Contains("\"stat_finishCount\":1", saves);
		Assert.Contains("\"stat_pack_progress0\":1", saves);
		string[] replay = File.ReadAllText(Path.Combine(dir, "00.rpl")).Split('+');
		// Splitting on '+' leaves the text before the first frame at index 0, so more than 2
		// pieces means at least two frames were written.
		Assert.True(replay.Length > 2);
		// The first frame is the start pose on the right side: body at (0, 2, 0), wheels 0.8 to
		// either side at y 1.5, the last part at (-0.2, 2.9, 0), no rotation.
		Assert.Matches(@"^[\d.]+,0\|0,2,0\|-0.8,1.5,0\|0.8,1.5,0\|-0.2,2.9,0\|0\|0\|0\|0\|\n$", replay[1]);
	}

	[Fact]
	public void KeysDriveTheBikeAndSpaceHandsOverToTheMirroredBikeAfterFourPhysicsSteps()
	{
		TestScene.Load("Game");
		Bike right = Bike();
		// Holding W spins the back wheel with negative z, raises the smoke to 60 and the engine
		// pitch above 1.
		TestScene.Run("tap D", "hold W", "frames 3");
		Assert.True(right.backWheel.angularVelocity.z < 0);
		Assert.Equal(60f, right.smoke.emissionRate);
		Assert.True(TestScene.Get<AudioSource>("GameController").pitch > 1);
		// Braking with S stops the back wheel at once and drops the smoke to 20.
		TestScene.Run("release W", "hold S", "frames 2");
		Assert.Equal(Vector3.zero, right.backWheel.angularVelocity);
		Assert.Equal(20f, right.smoke.emissionRate);

		// After Space the right bike is still active for four frames and gone on the fifth, when
		// the left bike takes control at x 0.3 and the camera follows it.
		TestScene.Run("release S", "tap Space", "frames 4");
		Assert.True(TestScene.Active("BikeRight"));
		TestScene.Run("frames 1");
		Assert.False(TestScene.Active("BikeRight"));
		Assert.True(Bike("BikeLeft").isControllable());
		Assert.Equal(0.3f, Pos("BikeLeft").x, 3);
		Assert.Same(Program.Find("BikeLeft").transform, TestScene.Get<SmoothFollow>("MainCamera").target);
		// Twelve frames later the camera's local x has settled at -2.
		TestScene.Run("frames 12");
		Assert.Equal(-2f, Program.Find("MainCamera").transform.localPosition.x, 3);
	}

	[Fact]
	public void WheelContactPicksTheTimersStateAndAWreckerCrashStopsTheRideUntilSpaceRestarts()
	{
		string dir = TestScene.Load("Game");
		// Both wheels grounded for five frames put the bike on the ground; the air time read here
		// is the baseline.
		TestScene.Run("tap W", "ground BackWheel on", "ground FrontWheel on", "frames 5");
		Timer timer = Timer();
		float air = timer.inAirTime;
		// With only the back wheel down the bike is in a back wheelie: nine counted frames of 0.02
		// s give 0.18 s, and the air time does not grow.
		TestScene.Run("ground FrontWheel off", "frames 10");
		// Bike sets the state in the first of the 10 frames; Timer counts it in the nine after.
		Assert.Equal(0.18f, timer.backWheelieTime, 3);
		Assert.Equal(air, timer.inAirTime);

		// A wrecker touched by the front wheel kills the rider and brings up the ragdoll and the
		// restart prompt.
		TestScene.Run("touch FrontWheel Wreckler", "frames 2");
		string time = TestScene.Text("TimerLabel");
		Assert.True(Bike().killed);
		Assert.True(TestScene.Active("Ragdoll"));
		Assert.Equal("Press Space to restart", TestScene.Text("CrashLabel"));
		Assert.True(TestScene.Active("CrashLabel"));
		// After the crash the timer label stands still for ten frames, and a strawberry touch
		// leaves the count at 2.
		TestScene.Run("touch Strawberry(Clone) Player", "frames 10");
		Assert.Equal(time, TestScene.Text("TimerLabel"));
		Assert.Equal(2, TestScene.Get<GameController>("GameController").strawberies);

		GameController old = TestScene.Get<GameController>("GameController");
		// Space restarts by loading the scene again: the GameController is a new instance, and the
		// crash and restart counts are already saved.
		TestScene.Run("tap Space");
		Assert.NotSame(old, TestScene.Get<GameController>("GameController"));
		string saves = File.ReadAllText(Path.Combine(dir, "saves.json"));
		Assert.Contains("\"stat_crashCount\":1", saves);
		Assert.Contains("\"stat_restartCount\":1", saves);
		// The restart skips the showcase: the camera follows the bike at once.
		TestScene.Run("frames 1");
		Assert.Same(Program.Find("BikeRight").transform, TestScene.Get<SmoothFollow>("MainCamera").target);
		// No replay file exists, since no ride reached the finish.
		Assert.False(File.Exists(Path.Combine(dir, "00.rpl")));
	}

	[Fact]
	public void EscapePausesTheTimerAndTheBikeAndResumesWhereItWas()
	{
		TestScene.Load("Game");
		// Escape after eight frames of riding pauses the game: the timer stops, the bike can't be
		// controlled and its body is kinematic.
		TestScene.Run("tap W", "frames 8", "tap Escape");
		Timer timer = Timer();
		float paused = timer.playTime;
		Assert.Equal("Paused", TestScene.Text("Title"));
		Assert.False(Timer().isPLaying());
		Assert.False(Bike().isControllable());
		Assert.True(Bike().bikeBody.isKinematic);
		TestScene.Run("frames 50", "tap Escape");
		Assert.False(TestScene.Active("PauseMenu"));
		Assert.True(Bike().isControllable());
		// Fifty paused frames would add 1 s; the timer gains at most 0.05 s, so paused time is not
		// counted.
		Assert.InRange(timer.playTime - paused, 0f, 0.05f);
	}

	[Fact]
	public void AWholeTurnOfTheBodyCountsAFlipByItsDirectionAndAWobbleDoesNot()
	{
		TestScene.Load("Game");
		// The ±170 turns are a wobble and count nothing; two whole turns one way and one the other
		// show as 1 / 2, read after Escape.
		TestScene.Run("tap W", "rotate BikeRight 170", "rotate BikeRight -170",
			"rotate BikeRight 360", "rotate BikeRight 360", "rotate BikeRight -360", "tap Escape");
		Assert.Equal("1 / 2", TestScene.Text("Flips"));
		// No strawberry was taken: 0 of the level's 2.
		Assert.Equal("0 / 2", TestScene.Text("Strawberries"));
	}

	[Fact]
	public void AKnownPadStartsOnTheFirstAPressAndEscapeClosesTheInterstitialBeforeResuming()
	{
		TestScene.Load("Game", false, 0);
		// A known pad name switches the prompt to the A button.
		TestScene.Run("pad XBOX 360 For Windows", "frames 2");
		Assert.Equal("Press A to start", TestScene.Text("StartLabel"));
		// Button 0, A, starts the ride and hides the prompt; accelerating begins a frame later,
		// not on the starting press.
		TestScene.Run("button joystick 1 button 0 on", "frames 1");
		Assert.True(Timer().isPLaying());
		Assert.False(TestScene.Active("StartLabel"));
		Assert.False(Bike().accelerate);
		TestScene.Run("frames 1");
		Assert.True(Bike().accelerate);

		// With a pad, Escape shows the gamepad hints; with the interstitial up, Escape closes it
		// first and the pause menu stays open.
		TestScene.Run("button joystick 1 button 0 off", "tap Escape");
		Assert.True(TestScene.Active("GamepadHints"));
		TestScene.Run("active Interstitial on", "tap Escape");
		Assert.False(TestScene.Active("Interstitial"));
		Assert.True(TestScene.Active("PauseMenu"));
		// Button 1 closes the pause menu and resumes the timer; button 7 opens the menu again.
		TestScene.Run("button joystick 1 button 1 on", "frames 1", "button joystick 1 button 1 off");
		Assert.False(TestScene.Active("PauseMenu"));
		Assert.True(Timer().isPLaying());
		TestScene.Run("button joystick 1 button 7 on", "frames 1");
		Assert.True(TestScene.Active("PauseMenu"));
	}

	[Fact]
	public void OnATiltBuildTheFirstTapShowsTheControlsTheNextStartsAndTiltLeans()
	{
		TestScene.Fresh(false);
		// tilt is set before the scene loads, so the scene loads as a tilt build.
		GameScene.tilt = true;
		PlayerLoop.LoadScene("Game");
		TestScene.Run("pad Unknown Pad", "frames 2");
		Assert.Equal("Tap to start", TestScene.Text("StartLabel"));
		// The first tap only shows the tilt controls and the lean training hint; the timer has not
		// started.
		TestScene.Run("click StartLabel", "frames 1");
		Assert.True(TestScene.Active("Tilt"));
		Assert.True(TestScene.Active("TrainingLean"));
		Assert.False(Timer().isPLaying());
		// Accelerate starts the ride and hides the hint; its next click spins the back wheel.
		TestScene.Run("click Accelerate", "frames 1");
		Assert.True(Timer().isPLaying());
		Assert.False(TestScene.Active("TrainingLean"));
		TestScene.Run("click Accelerate", "frames 2");
		Assert.True(Bike().backWheel.angularVelocity.z < 0);

		// A tilt of 0.6 sets the lean target to -120 within ten frames; back at 0, the target
		// returns to 0 within thirty.
		TestScene.Run("tilt 0.6", "frames 10");
		Assert.Equal(-120f, Bike().leanHingeJoints[0].spring.targetPosition);
		TestScene.Run("tilt 0", "frames 30");
		Assert.Equal(0f, Bike().leanHingeJoints[0].spring.targetPosition);
	}

	[Fact]
	public void OnTouchTheStoredLeftHandednessShowsTheLeftHandSet()
	{
		// A saved left-handed flag on a touch build shows only the left-hand controls, whose
		// Accelerate starts the ride.
		LoadWith("saves.json", "{\"stat_left_handed\":1}", false);
		TestScene.Run("frames 1", "click StartLabel", "frames 1");
		Assert.True(TestScene.Active("LeftHand"));
		Assert.False(TestScene.Active("RightHand") || TestScene.Active("Tilt"));
		TestScene.Run("click UI/Controls/LeftHand/Accelerate", "frames 1");
		Assert.True(Timer().isPLaying());
	}

	[Fact]
	public void TheMirroredBikesBackWheelSpinsTheOtherWayAndRaisesTheEnginePitch()
	{
		TestScene.Load("Game");
		// After the handover to the left bike, W spins its back wheel with positive z, opposite to
		// the right bike, and still raises the pitch.
		TestScene.Run("tap W", "tap Space", "frames 5", "hold W", "frames 3");
		Assert.True(Bike("BikeLeft").backWheel.angularVelocity.z > 0);
		Assert.True(TestScene.Get<AudioSource>("GameController").pitch > 1);
	}

	[Fact]
	public void ARecordRideComesBackAsAGhostThatPausesWithTheGame()
	{
		TestScene.Load("Game");
		// Moving the bike to (5, 3) gives the recorded ride a second position; the finish then
		// saves it as the record replay.
		TestScene.Run("tap W", "frames 10", "move BikeRight 5 3", "frames 10");
		CollectAndFinish();
		// After the restart the ghost stays hidden until the ride starts.
		TestScene.Run("call GameController RestartLevel", "frames 2");
		Assert.False(TestScene.Active("GhostRightBody"));
		TestScene.Run("tap W");
		// On W the ghost shows the first recorded frame, the start pose.
		Assert.Equal(new Vector3(0, 2, 0), Pos("GhostRightBody"));
		Assert.Equal(new Vector3(-0.8f, 1.5f, 0), Pos("GhostRightBackWheel"));
		// A paused ghost ends the step it is in, then stands.
		TestScene.Run("frames 20", "tap Escape", "frames 12");
		Vector3 at = Pos("GhostRightBody");
		TestScene.Run("frames 20");
		Assert.Equal(at, Pos("GhostRightBody"));
		TestScene.Run("tap Escape");
		// Sixty frames of ghost body x after resuming: some lie between 0 and 5, so the ghost
		// lerps; after its run at 5 the next x is 0, so it loops to the start.
		var xs = new List<float>();
		for (int i = 0; i < 60; i++)
		{
			TestScene.Run("frames 1");
			xs.Add(Pos("GhostRightBody").x);
		}
		Assert.Contains(xs, x => x > 0.1f && x < 4.9f);
		int end = xs.IndexOf(5f);
		while (xs[end] == 5f)
			end++;
		Assert.Equal(0f, xs[end]);
	}

	[Fact]
	public void ANonRecordFinishWritesNoReplay()
	{
		// A stored record of 0.01 s can't be beaten, so the finish sets no record and writes no
		// replay.
		string dir = LoadWith("saves.json", "{\"stat_level_record00\":0.01}");
		TestScene.Run("tap W", "frames 5");
		CollectAndFinish();
		Assert.False(TestScene.Active("NewRecord"));
		Assert.False(File.Exists(Path.Combine(dir, "00.rpl")));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheGhostLerpsWithinASideSnapsOnASideChangeAndLoopsOrStopsAtTheEnd(bool loop)
	{
		// Three frames: the right side at x 0 and 10, then the left side at 20.
		LoadWith("00.rpl", Frame(0, 0) + Frame(0, 10) + Frame(1, 20));
		TestScene.Run(1);
		// loopReplay is set before the ride starts, which is when the ghost starts to play.
		TestScene.Get<ReplayPlayer>("GameController").loopReplay = loop;
		TestScene.Run("tap W");
		var seen = new List<(bool left, float x)>();
		for (int i = 0; i < 60; i++)
		{
			TestScene.Run("frames 1");
			bool left = TestScene.Active("GhostLeftBody");
			// Exactly one ghost body is active on each frame.
			Assert.NotEqual(left, TestScene.Active("GhostRightBody"));
			seen.Add((left, Pos(left ? "GhostLeftBody" : "GhostRightBody").x));
		}
		int firstLeft = seen.FindIndex(s => s.left);
		Assert.True(firstLeft > 0);
		// Before the side change some x lies strictly between 0.5 and 9.5, a lerp; every left-side
		// frame sits at exactly 20, so the side change snaps.
		Assert.Contains(seen.GetRange(0, firstLeft), s => s.x > 0.5f && s.x < 9.5f);
		Assert.All(seen.FindAll(s => s.left), s => Assert.Equal(20f, s.x));
		// After the last frame the ghost starts over at the first frame, or stays where it ended.
		int back = seen.FindIndex(firstLeft, s => !s.left);
		if (loop)
			Assert.Equal(0f, seen[back].x);
		else
			Assert.Equal(-1, back);
	}

	[Fact]
	public void AReplayFileWithoutTwoFramesShowsNoGhost()
	{
		// A single frame with no '+' separator is fewer than two, so every ghost part stays
		// inactive through thirty frames.
		LoadWith("00.rpl", "0,0|1,2,0|1,2,0|1,2,0|1,2,0|0|0|0|0|");
		TestScene.Run("tap W", "frames 30");
		foreach (Transform t in Program.Find("Ghost").transform)
			Assert.False(t.gameObject.activeSelf);
	}

	[Fact]
	public void TheRecordButtonStartsStopsThenPlaysBackAndACrashStopsARunningRecording()
	{
		string dir = TestScene.Load("Game");
		// The first click starts an Everyplay recording and shows its label; the second stops it
		// and turns the button into watch-replay; the third plays it back without recording.
		TestScene.Run("tap W", "click RecordButton", "frames 1");
		Assert.True(Everyplay.IsRecording());
		Assert.True(TestScene.Active("RecordLabel"));
		TestScene.Run("click RecordButton", "frames 1");
		Assert.False(Everyplay.IsRecording());
		Assert.False(TestScene.Active("RecordLabel"));
		Assert.Equal("watch-replay", TestScene.Get<UISprite>("RecordButton").spriteName);
		TestScene.Run("click RecordButton", "frames 1");
		Assert.False(Everyplay.IsRecording());
		// The pause menu then offers the replay, with a thumbnail stored as thumbnail.png in the
		// save folder.
		TestScene.Run("tap Escape");
		Assert.True(TestScene.Active("Replay"));
		Assert.True(TestScene.Active("Thumbnail"));
		Assert.Equal(Path.Combine(dir, "thumbnail.png"), TestScene.Get<PauseMenu>("PauseMenu").thumbPath);

		TestScene.Load("Game");
		// In a fresh load, a crash during recording stops it and leaves the button showing
		// watch-replay.
		TestScene.Run("tap W", "click RecordButton", "frames 1", "touch BackWheel Wreckler", "frames 1");
		Assert.False(Everyplay.IsRecording());
		Assert.True(TestScene.Active("RecordButton"));
		Assert.Equal("watch-replay", TestScene.Get<UISprite>("RecordButton").spriteName);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ATournamentRideGhostsTheBestReplayAndItsFinishWritesTheTemporaryBest(bool record)
	{
		string dir = TestScene.Fresh();
		// The save selects tournament level 1 of pack 1; in the no-record case a stored 0.01 s
		// makes the finish no record.
		File.WriteAllText(Path.Combine(dir, "saves.json"), "{\"stat_level_current_tournament\":1,\"stat_level_current_pack_tournament\":1"
			+ (record ? "" : ",\"stat_level_record11\":0.01") + "}");
		// Two frames at x 7 as the best replay, so the ghost stands at 7.
		File.WriteAllText(Path.Combine(dir, GlobalVar.BEST_REPLAY), Frame(0, 7) + Frame(0, 7));
		PlayerLoop.LoadScene("TournamentGame");
		TestScene.Run("tap W", "frames 2");
		// The tournament ride hides the record button.
		Assert.False(TestScene.Active("RecordButton"));
		Assert.Equal(7f, Pos("GhostRightBody").x);

		CollectAndFinish();
		// The end screen names the level Loops and has no NextLevel button; the temporary best is
		// written either way, the level's own 11 replay only on a record.
		Assert.Equal("Loops", TestScene.Text("LevelName"));
		Assert.False(TestScene.Active("NextLevel"));
		Assert.True(File.Exists(Path.Combine(dir, GlobalVar.BEST_REPLAY_TEMP)));
		Assert.Equal(record, File.Exists(Path.Combine(dir, "11" + GlobalVar.REPLAY_EXTENSION)));
		// NextLevel keeps play in TournamentGame; Escape then leaves for the Tournament scene.
		TestScene.Run("call GameController NextLevel", "frames 1");
		Assert.Equal("TournamentGame", PlayerLoop.sceneName);
		TestScene.Run("tap Escape");
		Assert.Equal("Tournament", PlayerLoop.sceneName);
	}

	// A phone whose language writes decimals with a comma still reads the level's numbers, and
	// writes and reads its replays with points.
	[Fact]
	public void UnderACommaDecimalCultureTheLevelAndTheReplayKeepTheirNumbers()
	{
		string dir = TestScene.Fresh();
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		// The current culture now writes 0.75 as 0,75 and uses a point for grouping, so any
		// parsing that follows it would misread the level's points.
		CultureInfo.CurrentCulture = comma;
		PlayerLoop.LoadScene("Game");
		TestScene.Run("frames 2");
		// The finish still stands at y 0.75.
		Assert.Equal(new Vector3(36, 0.75f, 0), Pos("Finish(Clone)"));
		TestScene.Run("tap W", "frames 5");
		CollectAndFinish();
		// The replay holds -0.8 written with a point, and read back it puts the ghost's back wheel
		// at -0.8.
		Assert.Contains("|-0.8,1.5,0|", File.ReadAllText(Path.Combine(dir, "00.rpl")));
		TestScene.Run("call GameController RestartLevel", "frames 2", "tap W");
		Assert.Equal(new Vector3(-0.8f, 1.5f, 0), Pos("GhostRightBackWheel"));
	}

	[Fact]
	public void ASecondRecordingInTheSceneSavesOnlyItsOwnSamples()
	{
		string dir = TestScene.Load("Game");
		Recorder recorder = TestScene.Get<Recorder>("GameController");
		// Fifty frames are recorded into 00; the second StartRecord and twenty more frames go into
		// 01.
		recorder.StartRecord();
		TestScene.Run("frames 50");
		recorder.SaveReplay(0, 0);
		TestScene.Run("frames 10");
		recorder.StartRecord();
		TestScene.Run("frames 20");
		recorder.SaveReplay(0, 1);
		TestScene.Run("frames 10");
		// 01 is the shorter file, so it holds only the samples taken since the second StartRecord.
		Assert.True(File.ReadAllText(Path.Combine(dir, "01.rpl")).Length < File.ReadAllText(Path.Combine(dir, "00.rpl")).Length);
	}

	// Escape twice within one ghost frame: the ghost goes on at one frame each 0.2 s.
	[Fact]
	public void AQuickPauseAndResumeKeepsOneGhostRunning()
	{
		LoadWith("00.rpl", Frames(40));
		ReplayPlayer ghost = TestScene.Get<ReplayPlayer>("GameController");
		TestScene.Run("tap W", "frames 20", "tap Escape", "tap Escape");
		int from = ghost.position;
		TestScene.Run("frames 50");
		// Fifty frames of 0.02 s make 1 s, five ghost frames at 0.2 s each; the range 4 to 6
		// allows for a step at either end.
		Assert.InRange(ghost.position - from, 4, 6);
	}

	[Fact]
	public void AGhostStoppedMidwayPlaysAShorterReplayFromItsStart()
	{
		string dir = LoadWith("00.rpl", Frames(40));
		ReplayPlayer ghost = TestScene.Get<ReplayPlayer>("GameController");
		TestScene.Run("tap W", "frames 60");
		// Sixty frames, 1.2 s, carry the ghost about six frames into the 40 before it stops.
		ghost.StopPlay();
		File.WriteAllText(Path.Combine(dir, "00.rpl"), Frame(0, 7) + Frame(0, 8));
		// Loading and playing the two-frame file shows its first frame at once, not the frame
		// where the old replay stopped.
		ghost.LoadLevel(0, 0);
		ghost.Play();
		Assert.Equal(7f, Pos("GhostRightBody").x);
		TestScene.Run("frames 30");
	}

	// A level higher than 100 is shown at its full width on a 16:9 screen, from its bottom edge.
	[Fact]
	public void TheShowcaseOfAHighLevelSpansItsWidthOnTheScreen()
	{
		TestScene.Load("Game");
		SmoothFollow follow = TestScene.Get<SmoothFollow>("MainCamera");
		// Limits 0, 200, 120, 0 with the showcase centred at (10, 5).
		follow.setLimitsToCam(0, 200, 120, 0);
		follow.StartLevelShowcase(new Vector3(10, 5, 0));
		float size = TestScene.Get<Camera>("MainCamera").orthographicSize;
		// At 16:9 the view is size × 2 × 16/9 wide; for that to equal 200, size is 56.25.
		Assert.Equal(200f, size * 2 * Screen.width / Screen.height, 3);
		// The rig stands at y = size, so the bottom edge of the view is at y 0.
		Assert.Equal(size, Pos("MainCameraRig").y, 3);
	}
}
