/*
 * Sets the sprite name to one of two configured names on Enable or Disable.
 */
using UnityEngine;

public class Enabler : MonoBehaviour {
	
	public UISprite sprite;
	public string activated;
	public string deactivated;
	
	void Start () {
	
	}
	
	public void Enable(){
		sprite.spriteName = deactivated;
	}
	
	public void Disable(){
		sprite.spriteName = activated;
	}
}
