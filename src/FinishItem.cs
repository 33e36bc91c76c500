/*
 * Finish point that stays inactive until OnAllStrawberyCollected recolours the sprite, starts
 * RotateObject and arms one flag per player. An object tagged Player or Player2 entering the
 * trigger clears its own flag, so each player finishes once. It then posts OnFinished or
 * OnFinishedPlayer2, spawns the effect and plays the clip when SFX are on.
 */
using UnityEngine;

public class FinishItem : MonoBehaviour {

	public AudioClip soundfx;
	public GameObject effect;
	public SpriteRenderer sprite;

	bool canFinish;
	bool canFinish2;
	
	bool playEffects = true;
	
	// Use this for initialization
	void Awake () {
		// The SFX setting is read once here, so later changes to it don't affect this item.
		playEffects = StatisticsCollector.isSfxEnabled();

		NotificationCenter.DefaultCenter.AddObserver (this, "OnAllStrawberyCollected");
	}
	void Start () {
	
	}

	public void OnAllStrawberyCollected(){
		sprite.color = new Color(255,255,255,255); 
		gameObject.GetComponent<RotateObject>().enabled = true;
		canFinish = true;
		canFinish2 = true;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player"){
			if(!canFinish)return;
			canFinish = false;			
			NotificationCenter.DefaultCenter.PostNotification(this, "OnFinished");
			Instantiate(effect, transform.position, transform.rotation); 
			if(  soundfx && playEffects ){
				AudioSource.PlayClipAtPoint(soundfx, transform.position);
			}else{
				Debug.LogError("Set Audioclip for this item and turn on SFX");
			}
		}
		
		if(other.tag == "Player2"){
			if(!canFinish2)return;
			canFinish2 = false;
			NotificationCenter.DefaultCenter.PostNotification(this, "OnFinishedPlayer2");
			Instantiate(effect, transform.position, transform.rotation); 
			if(  soundfx && playEffects){
				AudioSource.PlayClipAtPoint(soundfx, transform.position);
			}else{
				Debug.LogError("Set Audioclip for this item and turn on SFX");
			}
		}
	}
}
