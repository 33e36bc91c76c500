// The SplitGame scene (two riders racing on the split level) and the rules it rests on:
// Timer's best split time and the crash labels for each order of crashes and finishes.
using System.IO;
using UnityEngine;
using Xunit;

public class SplitTests
{
	/// <summary>
	/// The Timer sits on the SplitGameController object.
	/// </summary>
	static Timer Timer() { return TestScene.Get<Timer>("SplitGameController"); }
	/// <summary>
	/// Bikes are spawned copies, so Unity names them with a (Clone) suffix.
	/// </summary>
	static Bike Bike(string name) { return TestScene.Get<Bike>(name + "(Clone)"); }

	/// <summary>
	/// saves is the inside of a JSON object; keyboard is passed to Fresh (false is used for the pad
	/// and touch cases), and frames is how many steps run after loading.
	/// </summary>
	static string Load(string saves = "", bool keyboard = true, int frames = 2)
	{
		string dir = TestScene.Fresh(keyboard);
		File.WriteAllText(Path.Combine(dir, "saves.json"), "{" + saves + "}");
		PlayerLoop.LoadScene("SplitGame");
		TestScene.Run(frames);
		return dir;
	}

	static void Start()
	{
		// W starts the countdown, and 60 frames carry it past GO!, so the timer is running
		// afterwards.
		TestScene.Run("tap W", "frames 60");
	}

	[Fact]
	public void TwoRidersCountDownRideRespawnShareTheStrawberriesAndTheFirstFinishSavesTheSplitRecord()
	{
		// Split level 1 of pack 1 gives the record key stat_level_record11 and the replay file 11
		// checked at the end; stat_w_cur picks the back-wheel sprite.
		string dir = Load("\"stat_level_current_split\":1,\"stat_level_current_pack_split\":1,\"stat_w_cur\":\"Wheel3\"");
		// The top camera takes the upper half of the screen, from y 0.5 to 1.
		Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), TestScene.Get<Camera>("TopCamera").rect);
		Assert.True(TestScene.Get<Camera>("BottomCamera").enabled);
		Assert.True(TestScene.Active("ShowcaseP1") && TestScene.Active("ShowcaseP2"));
		Assert.Equal("Wheel3", TestScene.Get<SpriteRenderer>("BikeRight(Clone)/BackWheel").sprite.name);

		// Ready! at once and again after 0.3 s, Set! after 0.6 s, GO! and the timer after 1.1 s.
		TestScene.Run("tap W", "frames 23");
		// The frame counts fall between the marks: after 23 frames Ready! still shows alone, after
		// 33 Set! has joined it, and after 56 GO! has appeared with the timer running.
		Assert.Equal("Ready!", TestScene.Text("ReadyP2"));
		TestScene.Run("frames 10");
		Assert.Equal("Ready! Set!", TestScene.Text("ReadyP1"));
		Assert.False(Timer().isPLaying());
		TestScene.Run("frames 23");
		Assert.Equal("Ready! Set! GO!", TestScene.Text("ReadyP2"));
		Assert.True(Timer().isPLaying());
		// W drives rider 1 and UpArrow drives rider 2; holding both for two frames spins each back
		// wheel to a negative z.
		TestScene.Run("hold W", "hold UpArrow", "frames 2", "release W", "release UpArrow");
		Assert.True(Bike("BikeRight").backWheel.angularVelocity.z < 0);
		Assert.True(Bike("BikeRightPlayer2").backWheel.angularVelocity.z < 0);

		// The Wreckler touching rider 2's front wheel crashes only that rider, so rider 1 keeps
		// control.
		TestScene.Run("touch BikeRightPlayer2(Clone)/FrontWheel Wreckler", "frames 1");
		Assert.True(TestScene.Active("CrashP2") && TestScene.Active("CrashP2Small"));
		Assert.False(TestScene.Active("CrashP1"));
		Assert.True(Bike("BikeRight").isControllable());
		// RightShift respawns rider 2 as a new bike at (0, 2, 0), wherever the wreck lay,
		// retargets the bottom camera at it and hides rider 2's crash label.
		TestScene.Run("move BikeRightPlayer2(Clone) 9 9", "tap RightShift");
		Bike fresh = Bike("BikeRightPlayer2");
		Assert.False(fresh.killed);
		Assert.True(fresh.isControllable());
		Assert.Equal(new Vector3(0, 2, 0), fresh.transform.position);
		Assert.Same(fresh.transform, TestScene.Get<SmoothFollow>("BottomCamera").target);
		Assert.False(TestScene.Active("BikeLeftPlayer2(Clone)"));
		Assert.False(TestScene.Active("CrashP2"));

		// Rider 1 reaching the finish with a strawberry still out does nothing; once rider 1 takes
		// the second one the finish spins, so strawberries taken by either rider count together.
		TestScene.Run("touch Strawberry(Clone) Player2", "frames 1", "touch Finish(Clone) Player", "frames 1");
		Assert.False(TestScene.Active("PauseMenu"));
		TestScene.Run("touch Strawberry(Clone) Player", "frames 1");
		Assert.True(TestScene.Get<RotateObject>("Finish(Clone)").enabled);
		// The finish screen takes rider 1's time as the record, saves it under stat_level_record11
		// and writes the replay file.
		TestScene.Run("touch Finish(Clone) Player", "frames 2");
		Assert.False(Timer().isPLaying());
		Assert.Equal("Finished", TestScene.Text("Title"));
		Assert.Equal("Loops", TestScene.Text("LevelName"));
		Assert.Equal(TestScene.Text("RunTime"), TestScene.Text("RecordTime"));
		Assert.Contains("\"stat_level_record11\":" + Timer().getPlayer1Time(), File.ReadAllText(Path.Combine(dir, "saves.json")));
		Assert.True(File.Exists(Path.Combine(dir, "11" + GlobalVar.REPLAY_EXTENSION)));
	}

	[Fact]
	public void WithTwoKnownPadsEachPadDrivesItsOwnRider()
	{
		// No keyboard and no frames, so both pads are connected before the scene runs; button 0 of
		// joystick 2 starts the countdown.
		Load("", false, 0);
		TestScene.Run("pad XBOX 360 For Windows", "pad XBOX 360 For Windows", "frames 1",
			"button joystick 2 button 0 on", "frames 1", "button joystick 2 button 0 off", "frames 60");
		Assert.True(Timer().isPLaying());
		// Pad 2's button 0 accelerates only rider 2, while pad 1's X axis at 1 leans only rider 1,
		// to a spring target of -120.
		TestScene.Run("button joystick 2 button 0 on", "axis 1_X axis 1", "frames 2");
		Assert.True(Bike("BikeRightPlayer2").accelerate);
		Assert.False(Bike("BikeRight").accelerate);
		Assert.Equal(-120f, Bike("BikeRight").leanHingeJoints[0].spring.targetPosition);
		Assert.Equal(0f, Bike("BikeRightPlayer2").leanHingeJoints[0].spring.targetPosition);
	}

	[Fact]
	public void OnTouchTheFirstTapShowsBothRidersButtonsAndACrashedRiderComesBackByATapOnItsLabel()
	{
		Load("", false, 1);
		// Without a keyboard the scene shows touch controls, and a click on StartLabel starts the
		// race.
		TestScene.Run("click StartLabel", "frames 60");
		Assert.False(TestScene.Active("StartLabel"));
		Assert.True(TestScene.Active("RightHand") && TestScene.Active("RightHandPlayer2"));
		TestScene.Run("click UI/Controls/RightHand/Accelerate", "frames 1");
		Assert.True(Bike("BikeRight").accelerate);

		// A crash hides that rider's buttons; tapping its small crash label respawns it at (0, 2,
		// 0), and both button sets show again.
		TestScene.Run("touch BikeRightPlayer2(Clone)/FrontWheel Wreckler", "frames 1");
		Assert.False(TestScene.Active("RightHandPlayer2"));
		TestScene.Run("move BikeRightPlayer2(Clone) 9 9", "click CrashP2Small", "frames 1");
		Assert.False(TestScene.Active("CrashP2Small"));
		Assert.Equal(new Vector3(0, 2, 0), Bike("BikeRightPlayer2").transform.position);
		Assert.True(TestScene.Active("RightHand") && TestScene.Active("RightHandPlayer2"));
		// Rider 1 comes back the same way, and its left-facing bike stays inactive.
		TestScene.Run("touch BikeRight(Clone)/FrontWheel Wreckler", "frames 1", "click CrashP1Small", "frames 1");
		Assert.True(Bike("BikeRight").isControllable());
		Assert.False(TestScene.Active("BikeLeft(Clone)"));
	}

	// Finish frames of rider 1 and rider 2 (0: none); the timer stops at the last one or at frame 50.
	[Theory]
	[InlineData(0, 0)]
	[InlineData(20, 0)]
	[InlineData(0, 20)]
	[InlineData(30, 20)]
	[InlineData(20, 30)]
	public void TheBestSplitTimeIsTheEarliestFinishAndItsTextAndValueAgree(int p1, int p2)
	{
		Load();
		Timer timer = Timer();
		timer.StartTimer();
		// The loop ends at the later finish when both riders finish, otherwise after 50 frames.
		// best is the least playTime at any finish or at the end, e.g. (30, 20) gives the time at
		// frame 20 and (0, 0) the time at frame 50.
		int end = p1 > 0 && p2 > 0 ? Mathf.Max(p1, p2) : 50;
		float best = float.MaxValue;
		for (int i = 1; i <= end; i++)
		{
			TestScene.Run(1);
			if (i == p1) timer.Player1Finished();
			if (i == p2) timer.PLayer2Finished();
			if (i == p1 || i == p2 || i == end) best = Mathf.Min(best, timer.playTime);
		}
		timer.StopTimer();
		Assert.Equal(best, timer.getBestTimeSplitFloat());
		// The text is mm:ss.mmm built from the same float, e.g. 61.25 s gives 01:01.250.
		Assert.Equal(string.Format("{0:00}:{1:00}.{2:000}", (int)(best / 60), (int)(best % 60), (int)(best * 1000) % 1000), timer.getBestTimeSplit());
	}

	[Theory]
	[InlineData("BikeRight", "CrashP1", "BikeRightPlayer2")]
	[InlineData("BikeRightPlayer2", "CrashP2", "BikeRight")]
	public void OneCrashShowsThatRidersLabelsTheSecondShowsAllAndStopsTheTimerUntilSpace(string first, string label, string second)
	{
		string dir = Load();
		Start();
		// Each row crashes one rider first and the other second, so both orders are covered.
		TestScene.Run("touch " + first + "(Clone)/BackWheel Wreckler", "frames 1");
		Assert.True(TestScene.Active(label) && TestScene.Active(label + "Small"));
		Assert.False(TestScene.Active("CrashBoth"));
		Assert.True(Timer().isPLaying());
		TestScene.Run("touch " + second + "(Clone)/BackWheel Wreckler", "frames 1");
		foreach (string name in new[] { "CrashP1", "CrashP2", "CrashBoth" })
			Assert.True(TestScene.Active(name));
		// Once both riders have crashed, the first rider's small label is hidden and the timer
		// stops.
		Assert.False(TestScene.Active(label + "Small"));
		Assert.False(Timer().isPLaying());

		SplitGameController old = TestScene.Get<SplitGameController>("SplitGameController");
		// Space loads a new SplitGameController and records one restart in the saves.
		TestScene.Run("tap Space", "frames 1");
		Assert.NotSame(old, TestScene.Get<SplitGameController>("SplitGameController"));
		Assert.Contains("\"stat_restartCount\":1", File.ReadAllText(Path.Combine(dir, "saves.json")));
	}

	[Fact]
	public void AFinishAfterTheOtherRidersCrashClearsTheCrashLabelsForTheFinishScreen()
	{
		Load();
		Start();
		// Rider 1 crashes first, then rider 2 takes both strawberries and finishes.
		TestScene.Run("touch BikeRight(Clone)/BackWheel Wreckler", "frames 1", "touch Strawberry(Clone) Player2", "frames 1",
			"touch Strawberry(Clone) Player2", "frames 1", "touch Finish(Clone) Player2", "frames 1");
		Assert.True(TestScene.Active("PauseMenu"));
		// The crash labels and the divider are cleared for the finish screen, and the best split
		// time is rider 2's.
		Assert.False(TestScene.Active("CrashP1") || TestScene.Active("CrashP1Small") || TestScene.Active("Divider"));
		Assert.Equal(Timer().getPlayer2Time(), Timer().getBestTimeSplitFloat());
		TestScene.Run("frames 30", "tap Escape", "frames 1");
		Assert.Equal("Finished", TestScene.Text("Title"));
	}
}
