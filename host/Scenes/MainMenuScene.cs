// The MainMenu scene as the engine would load it: the settings screen with the cloud save overlay,
// the statistics screen, the star, ticket and secret counters, the level cards of the shown pack
// with their focus links, the menu music and the menu's small components. The settings and
// statistics screens start closed (open them with `active Settings on`).
using UnityEngine;

public static class MainMenuScene
{
	public static void Build()
	{
		// The menu's controller: the pack's cards, the session timer the statistics add.
		GameObject root = new GameObject("MenuController");
		root.AddComponent<PadController>();
		MainMenuController menu = root.AddComponent<MainMenuController>();
		Timer timer = root.AddComponent<Timer>();
		root.AddComponent<EveryPlayMyController>();
		root.AddComponent<StatisticsCollector>();

		GameObject music = new GameObject("MenuMusic");
		MusicController menuMusic = music.AddComponent<MusicController>();
		menuMusic.music = music.AddComponent<AudioSource>();
		menuMusic.music.clip = new AudioClip { name = "MenuTheme" };
		menu.menuMusic = menuMusic;

		// A bike on the menu's backdrop, the camera following it and its turning wheel.
		GameObject bike = Parts.Node("MenuBike", null);
		GameObject cam = Parts.Node("MenuCamera", null, 0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow2D>().target = bike.transform;
		GameObject wheel = Parts.Node("MenuWheel", bike.transform);
		wheel.AddComponent<RotateObject>().axisSpeed = new Vector3(0, 0, -90);
		Parts.Node("WheelMark", wheel.transform, 1, 0);

		// The UI root: NGUI's UICamera (the submit key) and the SD or HD atlases for the screen.
		GameObject ui = Parts.Node("UI", null);
		ui.AddComponent<UICamera>();
		AtlasReplacement atlas = ui.AddComponent<AtlasReplacement>();
		atlas.referenceMenuAtlas = PlayerLoop.Prefab(new GameObject("MenuAtlas")).AddComponent<UIAtlas>();
		atlas.referenceControllsAtlas = PlayerLoop.Prefab(new GameObject("ControllsAtlas")).AddComponent<UIAtlas>();

		Parts.Label("StarsCount", ui.transform, "0").gameObject.AddComponent<StarCounterSelectMenu>();
		Parts.Label("TicketsCount", ui.transform, "0").gameObject.AddComponent<StarCounterSelectMenu>().ticket = true;
		Parts.Label("SecretsCount", ui.transform, "0").gameObject.AddComponent<StarCounterSelectMenu>().secret = true;

		GameObject stars = Parts.Node("StarsAnimator", ui.transform);
		stars.AddComponent<Animator>();
		stars.AddComponent<StarsAnimatorHelper>();

		GameObject enabler = Parts.Node("EnablerButton", ui.transform);
		Enabler en = enabler.AddComponent<Enabler>();
		en.sprite = enabler.AddComponent<UISprite>();
		en.sprite.spriteName = en.activated = "btn_active";
		en.deactivated = "btn_inactive";

		// The level list: a clipped horizontal scroll view, its wrap content labelling the cards.
		GameObject levels = Parts.Node("LevelPanel", ui.transform);
		levels.AddComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
		levels.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Horizontal;
		GameObject grid = Parts.Node("LevelGrid", levels.transform);
		grid.AddComponent<DeadUiWrapContent>();
		int n = GlobalLevelVars.getPackSize(MainMenuController.current_pack);
		menu.levelCards = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			GameObject card = Parts.Node("LevelCard" + i, grid.transform, 400 * i, 0);
			card.AddComponent<LevelCard>().levelInt = i;
			Parts.Label("Label", card.transform, "");
			menu.levelCards[i] = card;
		}
		for (int i = 0; i < n; i++)
		{
			pelsaNiaKeyBinder b = menu.levelCards[i].AddComponent<pelsaNiaKeyBinder>();
			b.isItemOfScrollView = true;
			b.mainMenuController = menu;
			b.onLeft = menu.levelCards[(i + n - 1) % n];
			b.onRight = menu.levelCards[(i + 1) % n];
			b.onUp = b.onDown = menu.levelCards[i];
		}

		Settings(ui.transform, menuMusic);

		GameObject statistics = Parts.Node("Statistics", ui.transform);
		StatisticsController sc = statistics.AddComponent<StatisticsController>();
		sc.mtimer = timer;
		string[] names = { "PlayTime", "Coins", "Secrets", "Crashes", "Finishes", "Restarts", "AirTime", "BackWheelieTime", "FrontWheelieTime", "BackFlips", "FrontFlips" };
		sc.labels = new UILabel[names.Length];
		for (int i = 0; i < names.Length; i++)
			sc.labels[i] = Parts.Label(names[i], statistics.transform, "");
		statistics.SetActive(false);
	}

	static void Settings(Transform ui, MusicController menuMusic)
	{
		GameObject settings = Parts.Node("Settings", ui);
		SettingsController s = settings.AddComponent<SettingsController>();
		s.menuMusic = menuMusic;
		s.destroyIos = new GameObject[0];
		s.musicUIToggle = Toggle("MusicToggle", settings.transform, s, "MusicValueChanged");
		s.sfxUIToggle = Toggle("SfxToggle", settings.transform, s, "SfxValueChanged");
		s.handUILabel = Parts.TextButton("HandButton", settings.transform, GlobalVar.SETTINGS_RIGHT_HANDED, s, "HandValueChanged");
		s.gameServiceLabel = Parts.TextButton("GameServiceButton", settings.transform, "Sign In", s, "GameServiceBtn");
		Parts.TextButton("SaveButton", settings.transform, "Save to cloud", s, "SaveToCloud");
		Parts.TextButton("LoadButton", settings.transform, "Load from cloud", s, "LoadFromCloud");
		Parts.TextButton("ResetButton", settings.transform, "Reset progress", s, "ResetProgress");
		Parts.TextButton("FacebookButton", settings.transform, "Facebook", s, "GoToFacebook");
		Parts.TextButton("TwitterButton", settings.transform, "Twitter", s, "GoToTwitter");
		Parts.TextButton("GPlusButton", settings.transform, "Google+", s, "GoToGPlus");
		Parts.TextButton("WebsiteButton", settings.transform, "Website", s, "GoToWebsite");
		s.loadingscreen = Parts.Node("LoadingScreen", settings.transform);
		s.loadingText = Parts.Label("LoadingText", s.loadingscreen.transform, "Loading...");
		s.loadingscreen.SetActive(false);
		settings.SetActive(false);
	}

	// A toggle that starts checked, its change list wired to the method.
	static UIToggle Toggle(string name, Transform parent, MonoBehaviour target, string method)
	{
		UIToggle toggle = Parts.Node(name, parent).AddComponent<UIToggle>();
		toggle.value = true;
		toggle.onChange.Add(new EventDelegate(target, method));
		return toggle;
	}
}
