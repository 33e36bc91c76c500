/*
 * The main menu's level selection: the level cards of the shown pack, in level order, and the
 * pack that is shown.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	public GameObject[] levelCards;
	public static int current_pack = 0;
}
