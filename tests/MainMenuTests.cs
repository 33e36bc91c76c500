// The MainMenu scene's screens (settings with the cloud, statistics, counters), its small components
// and the rules beneath them: read-and-clear flags, reset, unlock prices, pack progress, notifications.
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	// A fresh save folder holding the given saves file, then the menu loaded on it.
	static string Menu(string saves)
	{
		string dir = TestScene.Fresh();
		File.WriteAllText(dir + GlobalVar.SAVES_NAME, saves);
		// The scene is loaded only after the saves are written, so its start-up reads them; three
		// run steps then let its components start before the caller inspects them.
		PlayerLoop.LoadScene("MainMenu");
		TestScene.Run(3);
		return dir;
	}

	[Fact]
	public void SettingsRoundTripThroughACloudSaveAndLoad()
	{
		// Music starts on (stat_sound 1), so the first MusicToggle click turns it off, and that is
		// the state saved to the cloud.
		string dir = Menu("{\"stat_sound\":1}");
		AudioSource music = TestScene.Get<AudioSource>("MenuMusic");
		UILabel hand = TestScene.Get<UILabel>("HandButton");
		GameObject overlay = Program.Find("LoadingScreen");
		// Order matters: music, hand and game-service sign-in are all changed before SaveButton,
		// so the cloud copy holds music off and left-handed.
		TestScene.Run("active Settings on", "click MusicToggle", "click HandButton", "click GameServiceButton", "click SaveButton");
		Assert.Equal(GlobalVar.SETTINGS_LEFT_HANDED, hand.text);
		Assert.Equal("Sign Out", TestScene.Get<UILabel>("GameServiceButton").text);
		// While the save is pending, the loading overlay shows the save message; one frame later
		// it is hidden and its text returns to the default Loading...
		Assert.True(overlay.activeSelf);
		Assert.Equal("Saving your progress to cloud...", TestScene.Get<UILabel>("LoadingText").text);
		TestScene.Run("frames 1");
		Assert.False(overlay.activeSelf);
		Assert.Equal("Loading...", TestScene.Get<UILabel>("LoadingText").text);

		// These changes after the save (music back on, right-handed, sfx toggled) are what the
		// cloud load has to undo.
		TestScene.Run("click MusicToggle", "click HandButton", "click SfxToggle");
		Assert.True(music.isPlaying);
		Assert.Equal(GlobalVar.SETTINGS_RIGHT_HANDED, hand.text);
		TestScene.Run("click LoadButton");
		Assert.Equal("Loading your progress from cloud...", TestScene.Get<UILabel>("LoadingText").text);
		TestScene.Run("frames 1");
		Assert.False(overlay.activeSelf);
		// The load replaces the saves file with the cloud copy as a whole: the sfx change made
		// after the save leaves no stat_sfx key behind.
		Assert.Equal("{\"stat_sound\":0,\"stat_left_handed\":1}", File.ReadAllText(dir + GlobalVar.SAVES_NAME));
		// A cloud slot that holds no JSON object leaves the saves as they are.
		File.WriteAllText(Path.Combine(dir, "cloud.json"), "[1]");
		TestScene.Run("click LoadButton", "frames 1");
		Assert.Equal("{\"stat_sound\":0,\"stat_left_handed\":1}", File.ReadAllText(dir + GlobalVar.SAVES_NAME));

		// Closing and reopening Settings makes it reread the saves: music off and left-handed come
		// back, and sfx, with no key stored, reads as on.
		TestScene.Run("active Settings off", "active Settings on");
		Assert.False(TestScene.Get<UIToggle>("MusicToggle").value);
		Assert.True(TestScene.Get<UIToggle>("SfxToggle").value);
		Assert.False(music.isPlaying);
		Assert.Equal(GlobalVar.SETTINGS_LEFT_HANDED, hand.text);
	}

	// Reset wipes everything, seeds the first-start unlocks once, and sets the controls to the defaults.
	[Fact]
	public void ResetProgressClearsTheSavesAndSeedsTheFirstStart()
	{
		// Every stored value differs from its default, including four stars and stat_first_started
		// 0, so each assertion below shows that reset changed it.
		string dir = Menu("{\"stat_sound\":0,\"stat_sfx\":0,\"stat_left_handed\":1,\"stat_fullCount\":4,\"stat_first_started\":0}");
		TestScene.Run("active Settings on", "click ResetButton");
		Assert.True(TestScene.Get<UIToggle>("MusicToggle").value);
		Assert.True(TestScene.Get<UIToggle>("SfxToggle").value);
		Assert.Equal(GlobalVar.SETTINGS_RIGHT_HANDED, TestScene.Get<UILabel>("HandButton").text);
		Assert.False(StatisticsCollector.isLeftHanded());
		Assert.Equal(0, StatisticsCollector.getUserStarsStatic());
		// Arguments are level then pack: level 2 of pack 0 is seeded unlocked while level 0 of
		// pack 1 stays locked; the saved key joins both numbers, stat_level_unlocked20.
		Assert.True(StatisticsCollector.isLevelUnLocked(2, 0));
		Assert.False(StatisticsCollector.isLevelUnLocked(0, 1));
		Assert.False(StatisticsCollector.getWheel(0) || StatisticsCollector.getHelmet(0));
		// isFirstTimeStarted reads false after the reset, so the first start counts as used once
		// the seeding is done.
		Assert.False(StatisticsCollector.isFirstTimeStarted());
		Assert.Contains("\"stat_level_unlocked20\":1", File.ReadAllText(dir + GlobalVar.SAVES_NAME));
	}

	[Fact]
	public void StatisticsShowTheSavedTotalsAndAddThisSessionsTime()
	{
		Menu("{\"stat_coinsCount\":12,\"stat_secretsCount\":3,\"stat_crashCount\":7,\"stat_finishCount\":5,\"stat_restartCount\":2," +
			"\"stat_inAirTime\":65.5,\"stat_backWheelieTime\":3725.25,\"stat_frontWheelieTime\":1.5,\"stat_backFlip\":4,\"stat_frontFlip\":1,\"stat_inGameTime\":100}");
		// The frames before the screen opens count as session time: the shown in-game total is the
		// saved 100 s plus this session, 01:41.00.
		TestScene.Run("frames 47", "active Statistics on", "frames 1");
		// Times show as mm:ss.hh, with hours added from one hour on: 65.5 s is 01:05.50 and
		// 3725.25 s (1 h 2 min 5.25 s) is 01:02:05.25; flip counts get an X.
		string[] want = { "01:41.00", "12", "3", "7", "5", "2", "01:05.50", "01:02:05.25", "00:01.50", "4X", "1X" };
		// labels is read in the order of want: in-game time, coins, secrets, crashes, finishes,
		// restarts, air time, back and front wheelie, back and front flips.
		UILabel[] labels = TestScene.Get<StatisticsController>("Statistics").labels;
		for (int i = 0; i < want.Length; i++)
			Assert.Equal(want[i], labels[i].text);
		// With the screen left open, 100 more frames raise the in-game total by two seconds, so
		// the label keeps refreshing.
		TestScene.Run("frames 100");
		Assert.Equal("01:43.00", labels[0].text);
	}

	[Fact]
	public void CountersShowTheirCountAndRefreshOnCheckStarsAndOnLevelUnlocked()
	{
		Menu("{\"stat_fullCount\":5,\"stat_tickets\":9,\"stat_secretsCount\":3}");
		UILabel stars = TestScene.Get<UILabel>("StarsCount");
		Assert.Equal("5", stars.text);
		Assert.Equal("9", TestScene.Get<UILabel>("TicketsCount").text);
		Assert.Equal("3", TestScene.Get<UILabel>("SecretsCount").text);
		// addStar changes the stored count, but the label keeps showing 5 until CheckStars is
		// posted.
		StatisticsCollector.addStar();
		Assert.Equal("5", stars.text);
		NotificationCenter.DefaultCenter.PostNotification(null, "CheckStars");
		Assert.Equal("6", stars.text);
		// Unlocking in pack 2 costs three stars, taking 6 down to 3, and OnLevelUnlocked refreshes
		// the label as well.
		StatisticsCollector.unlockLevel(1, 2);
		NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelUnlocked");
		Assert.Equal("3", stars.text);
	}

	// Pack 0 has three cards: stepping past either end selects the card at the other end and springs
	// the panel to it.
	[Fact]
	public void LevelCardsWrapAtBothEndsOfThePack()
	{
		TestScene.Load("MainMenu");
		pelsaNiaKeyBinder first = TestScene.Get<pelsaNiaKeyBinder>("LevelCard0");
		// getNext(0) steps backward and getNext(1) forward; stepping back from the first card
		// lands on the last one.
		Assert.Equal("LevelCard2", first.getNext(0).name);
		// 150 frames let the spring settle; card 2 puts the panel at x = -800, and card 1 gives
		// -400 in the next test.
		TestScene.Run("frames 150");
		Assert.Equal(-800f, Program.Find("LevelPanel").transform.localPosition.x, 1);
		Assert.Equal("LevelCard0", TestScene.Get<pelsaNiaKeyBinder>("LevelCard2").getNext(1).name);
		Assert.Equal("LevelCard0", TestScene.Get<pelsaNiaKeyBinder>("LevelCard1").getNext(0).name);
		Assert.Equal("LevelCard1", first.getNext(1).name);
		Assert.Equal("1", TestScene.Get<UILabel>("UI/LevelPanel/LevelGrid/LevelCard1/Label").text);
	}

	// The first key press focuses the first card; the next ones step card to card, wrap at both ends (the
	// last step on the pad's d-pad) and spring the panel to the focused card.
	[Fact]
	public void KeysMoveTheFocusFromCardToCard()
	{
		TestScene.Load("MainMenu");
		// The first RightArrow only focuses LevelCard0; D then steps to LevelCard1, and the panel
		// settles at -400.
		TestScene.Run("tap RightArrow", "tap D", "frames 150");
		Assert.Equal("LevelCard1", UICamera.selectedObject.name);
		Assert.Equal(-400f, Program.Find("LevelPanel").transform.localPosition.x, 1);
		// Two more steps go to card 2 and then wrap back to card 0.
		TestScene.Run("tap RightArrow", "tap RightArrow");
		Assert.Equal("LevelCard0", UICamera.selectedObject.name);
		// One frame of -1 on the pad's 6th axis steps back from card 0, wrapping to card 2 and
		// springing the panel to -800.
		TestScene.Run("pad XBOX 360 For Windows", "axis 1_6th axis -1", "frames 1", "axis 1_6th axis 0", "frames 150");
		Assert.Equal("LevelCard2", UICamera.selectedObject.name);
		Assert.Equal(-800f, Program.Find("LevelPanel").transform.localPosition.x, 1);
	}

	[Theory]
	[InlineData(640, "MainMenu", "Controlls")]
	[InlineData(641, "MainMenuHD", "ControllsHD")]
	public void AtlasesFollowTheScreenHeight(int height, string menu, string controls)
	{
		// A height of 640 keeps the standard atlases and 641 switches to the HD ones, so the
		// switch lies between the two rows.
		Screen.height = height;
		try
		{
			TestScene.Load("MainMenu");
			AtlasReplacement atlas = TestScene.Get<AtlasReplacement>("UI");
			Assert.Equal(menu, atlas.referenceMenuAtlas.replacement.name);
			Assert.Equal(controls, atlas.referenceControllsAtlas.replacement.name);
		}
		finally { Screen.height = 720; }
	}

	[Fact]
	public void BackdropWheelTurnsAtItsSpeedAndTheCameraFollowsTheBike()
	{
		// frames: 0 keeps the scene from running before the 50 counted frames.
		TestScene.Load("MainMenu", frames: 0);
		TestScene.Run("frames 50", "move MenuBike 3 2", "frames 1");
		// After 50 frames the wheel stands 1.8 degrees past -90; subtracting 360 turns the 0-360
		// Euler angle into a negative one.
		Assert.Equal(-90f - 1.8f, Program.Find("MenuWheel").transform.localEulerAngles.z - 360f, 1);
		// The camera takes the bike's x and y and keeps its own z of -10.
		Assert.Equal(new Vector3(3, 2, -10), Program.Find("MenuCamera").transform.position);
		TestScene.Run("call EnablerButton Enable");
		// Calling Enable on the EnablerButton switches it to the inactive sprite.
		Assert.Equal("btn_inactive", TestScene.Get<UISprite>("EnablerButton").spriteName);
	}

	[Fact]
	public void FromGameFlagsAreReadOnceEachAndApart()
	{
		Menu("{}");
		StatisticsCollector sc = TestScene.Get<StatisticsCollector>("MenuController");
		// Each flag is cleared by its own getter: the first read returns true and the next false,
		// and reading one flag neither reads nor clears the other.
		sc.setFromGame();
		Assert.False(sc.isFromGameMulti());
		Assert.True(sc.isFromGame());
		Assert.False(sc.isFromGame());
		sc.setFromGameMulti();
		Assert.False(sc.isFromGame());
		Assert.True(sc.isFromGameMulti());
		Assert.False(sc.isFromGameMulti());
	}

	// unlockLevel charges its pack's price (any pack but 1 and 2 is pack 0) and refuses short pools.
	[Theory]
	[InlineData(0, 1, true, 0, 0)]
	[InlineData(1, 2, true, 0, 1)]
	[InlineData(1, 1, false, 1, 1)]
	[InlineData(2, 3, true, 0, 2)]
	[InlineData(2, 2, false, 2, 2)]
	[InlineData(5, 1, true, 0, 0)]
	[InlineData(0, 0, false, 0, 0)]
	public void UnlockLevelChargesThePackPrice(int pack, int stars, bool ok, int left, int flagPack)
	{
		// Pack 0 costs 1 star, pack 1 costs 2 and pack 2 costs 3, each leaving 0 here; 1 star for
		// pack 1, 2 for pack 2 or 0 for pack 0 is refused, keeping the stars and setting no flag.
		// Pack 5 is charged and flagged as pack 0.
		Menu("{\"stat_fullCount\":" + stars + "}");
		Assert.Equal(ok, StatisticsCollector.unlockLevel(1, pack));
		Assert.Equal(left, StatisticsCollector.getUserStarsStatic());
		Assert.Equal(ok, StatisticsCollector.isLevelUnLocked(1, flagPack));
	}

	// Whole percent of the pack's size, rounded down; an unknown pack is sized like pack 0.
	[Fact]
	public void PackProgressIsAWholePercentOfThePackSize()
	{
		// Pack sizes follow from the results: 2 in pack 0 is 66 (2/3), 1 in pack 2 is 50 (1/2), 1
		// in pack 7 is 33 as in pack 0, and a stored -1 in pack 1 reads as 0.
		Menu("{\"stat_pack_progress0\":2,\"stat_pack_progress2\":1,\"stat_pack_progress7\":1,\"stat_pack_progress1\":-1}");
		Assert.Equal(66, StatisticsCollector.getLPackProgress(0));
		Assert.Equal(50, StatisticsCollector.getLPackProgress(2));
		Assert.Equal(33, StatisticsCollector.getLPackProgress(7));
		Assert.Equal(0, StatisticsCollector.getLPackProgress(1));
	}

	/// <summary>
	/// Handlers are named after the notifications they receive; OnAnimationEnd takes no argument,
	/// while the other two keep the Notification they are given.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public int ended;
		public NotificationCenter.Notification middle, unlock;
		void OnAnimationEnd() { ended++; }
		void OnStatisticsAnimMiddle(NotificationCenter.Notification n) { middle = n; }
		void OnUnLockAnimMiddle(NotificationCenter.Notification n) { unlock = n; }
	}

	// The helper's animation events reach observers with or without the Notification argument;
	// an observer on an inactive object gets nothing, one added twice is called once.
	[Fact]
	public void StarsAnimatorEventsArePostedToObservers()
	{
		TestScene.Load("MainMenu");
		Listener on = new GameObject("on").AddComponent<Listener>(), off = new GameObject("off").AddComponent<Listener>();
		off.gameObject.SetActive(false);
		// on is added twice for each name, and off is added while its object is inactive.
		foreach (Listener l in new[] { on, on, off })
			foreach (string name in new[] { "OnAnimationEnd", "OnStatisticsAnimMiddle", "OnUnLockAnimMiddle" })
				NotificationCenter.DefaultCenter.AddObserver(l, name);
		TestScene.Run("call StarsAnimator AnimationEnded 0", "call StarsAnimator StatisticsAnimationMiddle 0", "call StarsAnimator UnLockAnimMiddle 0");
		StarsAnimatorHelper helper = TestScene.Get<StarsAnimatorHelper>("StarsAnimator");
		// ended is 1 although on was added twice.
		Assert.Equal(1, on.ended);
		// The Notification carries the helper as sender and the name it was posted under.
		Assert.Same(helper, on.middle.sender);
		Assert.Equal("OnUnLockAnimMiddle", on.unlock.name);
		Assert.Equal(0, off.ended);
		Assert.Null(off.middle);
	}
}
