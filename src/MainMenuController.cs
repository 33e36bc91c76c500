/*
 * The main menu's level selection: the level cards of the shown pack, in level order, and the
 * pack that is shown.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	public GameObject[] levelCards;
	public static int current_pack = 0;

	// The stored prefs are loaded before the menu's screens read them, as the other scenes' controllers do.
	void Awake()
	{
		Singleton<pelsaNiaPlayerPrefs>.Instance.LoadPrefs();
	}
}
