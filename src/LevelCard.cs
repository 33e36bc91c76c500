/*
 * A level card of the main menu's level list; levelInt is the level index it stands for.
 */
using UnityEngine;

public class LevelCard : MonoBehaviour {
	public int levelInt;
}
