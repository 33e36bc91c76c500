/*
 * The main menu's level selection: the level cards of the shown pack, in level order, and the
 * pack that is shown. Keys and pads move the focus over the cards through their key binders, as
 * CustomsController does for the shop, and the menu music starts from the stored setting.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	public GameObject[] levelCards;
	public static int current_pack = 0;
	public MusicController menuMusic;

	private PadController padC;

	// The stored prefs are loaded before the menu's screens read them, as the other scenes' controllers do.
	void Awake()
	{
		padC = gameObject.GetComponent<PadController>();
		Singleton<pelsaNiaPlayerPrefs>.Instance.LoadPrefs();
	}

	void Start()
	{
		menuMusic.TurnOnOff(StatisticsCollector.isMusicEnabled());
	}

	// Arrows, WASD, the d-pad and the left stick; PadController reads only known pads, any other
	// reads as idle.
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A) || padC.isPressed(ControllerButtons.LEFT) || padC.isAnalogPressedLeft(ControllerAnalogs.LEFTX))
			selectKey(0);
		else if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D) || padC.isPressed(ControllerButtons.RIGHT) || padC.isAnalogPressedRight(ControllerAnalogs.LEFTX))
			selectKey(1);
		else if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W) || padC.isPressed(ControllerButtons.UP) || padC.isAnalogPressedTop(ControllerAnalogs.LEFTY))
			selectKey(2);
		else if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S) || padC.isPressed(ControllerButtons.DOWN) || padC.isAnalogPressedBottom(ControllerAnalogs.LEFTY))
			selectKey(3);
	}

	// While no card has the focus, a press focuses the first card; then the card's binder gives the next one.
	void selectKey(int direction)
	{
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		GameObject card = UICamera.selectedObject;
		UICamera.selectedObject = System.Array.IndexOf(levelCards, card) < 0 ? levelCards[0] : card.GetComponent<pelsaNiaKeyBinder>().getNext(direction);
	}
}
