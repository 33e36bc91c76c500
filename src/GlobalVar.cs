/*
 * The game's shared constants: resource paths, file names, scene names, control schemes, wheel
 * states for the Timer, label texts, achievement ids and page links. Everything is const except
 * forceKeyboardControlls, which a desktop build switches on at start.
 */
public class GlobalVar {
	// Levels are XML files under Resources/<folder>/<level>.xml.
	public const string EASY_LEVELS = "Levels/Easy";
	public const string MEDIUM_LEVELS = "Levels/Medium";
	public const string HARD_LEVELS = "Levels/Hard";
	public const int PACK_BEGINNING = 0;

	// Material folders end in a slash, the material name is appended.
	public const string BLOCK_TEXTURES_PATH = "Materials/Blocks/";
	public const string EDGE_TEXTURES_PATH = "Materials/Edges/";
	public const string DEFAULT_MATERIAL = "ground";
	public const string DEFAULT_EDGE_MATERIAL = "grass";
	public const string ATLAS_HD_PREFIX = "HD";

	// SAVES_NAME is appended to persistentDataPath as is; replays are pack + level + REPLAY_EXTENSION.
	public const string SAVES_NAME = "/saves.json";
	public const string REPLAY_EXTENSION = ".rpl";
	public const string BEST_REPLAY = "best.rpl";
	public const string BEST_REPLAY_TEMP = "besttemp.rpl";

	public const string SCENE_MAIN_MENU = "MainMenu";
	public const string SCENE_TOURNAMENT = "Tournament";

	public const int GROUND_LAYER = 8;
	public const string TAG_GROUND = "Ground";

	// The bike bodies sit on this depth; the left body is the right one shifted by the difference.
	public const float BIKE_Z_POSITION = 0f;
	public const float BIKE_MIRROR_POS_DIFFERENCE = 0.3f;

	// Wheel states that Bike reports to Timer.
	public const int STATE_NONE = 0;
	public const int STATE_INAIR = 1;
	public const int STATE_BACKWHEELIE = 2;
	public const int STATE_FRONTWHEELIE = 3;

	// Control schemes; NONE until the first input decides.
	public const int CONTROLL_SHEME_NONE = 0;
	public const int CONTROLL_SHEME_TOUCH = 1;
	public const int CONTROLL_SHEME_GAMEPAD = 2;
	public const int CONTROLL_SHEME_KEYBOARD = 3;

	// False is the phone's touch controls; a desktop build sets it true.
	public static bool forceKeyboardControlls = false;

	public const string START_TOUCH = "Tap to start";
	public const string START_GAMEPAD = "Press A to start";
	public const string RESTART_GAMEPAD = "Press A to restart";
	public const string SETTINGS_LEFT_HANDED = "Left handed";
	public const string SETTINGS_RIGHT_HANDED = "Right handed";

	public const string achievementBeginner = "achievement_beginner";
	public const string achievementMaster = "achievement_master";
	public const string achievementProfessionalRider = "achievement_professional_rider";
	public const string achievementMrcrash = "achievement_mr_crash";
	public const string achievement66Backflips = "achievement_66_backflips";

	public const string FACEBOOK_PAGE_LINK = "https://www.facebook.com/";
	public const string TWITTER_PAGE_LINK = "https://twitter.com/";
	public const string GPLUS_PAGE_LINK = "https://plus.google.com/";
	public const string WEBSITE_PAGE_LINK = "https://example.com/";
}
