/*
 * A pickup that reacts once to a trigger contact, chosen by the other collider's tag. Player
 * contacts hide the item, post a notification, spawn the effect, play the sound and destroy the
 * item.
 */
using UnityEngine;

public class CollectableItem : MonoBehaviour
{

	public AudioClip soundfx;
	public GameObject effect;
	public bool secret;
	private bool collected;
	private bool playEffects = true;

	void Awake()
	{
		// Read once at Awake, so a later change does not affect items already placed.
		playEffects = StatisticsCollector.isSfxEnabled();
	}

	void Start()
	{
	}

	void Update()
	{

	}

	void OnTriggerEnter(Collider other)
	{
		// Stops a second trigger from acting before the deferred Destroy runs.
		if (collected)
			return;

		if (other.tag == "Player")
		{
			collected = true;
			this.gameObject.renderer.enabled = false;

			if (!secret)
				NotificationCenter.DefaultCenter.PostNotification(this, "OnStrawberyCollected");
			else
				NotificationCenter.DefaultCenter.PostNotification(this, "OnSecretCollected");

			Instantiate(effect, transform.position, transform.rotation);

			if (soundfx && playEffects)
				AudioSource.PlayClipAtPoint(soundfx, transform.position);
			else
				Debug.LogError("Set Audioclip for this item");

			GameObject.Destroy(gameObject);

		}

		// Player2 gets the same handling under separate notification names, which keeps the two
		// players' counts apart.
		if (other.tag == "Player2")
		{
			collected = true;
			this.gameObject.renderer.enabled = false;
			
			if (!secret)
				NotificationCenter.DefaultCenter.PostNotification(this, "OnStrawberyCollectedPlayer2");
			else
				NotificationCenter.DefaultCenter.PostNotification(this, "OnSecretCollectedPlayer2");

			Instantiate(effect, transform.position, transform.rotation);

			if (soundfx && playEffects)
				AudioSource.PlayClipAtPoint(soundfx, transform.position);
			else
				Debug.LogError("Set Audioclip for this item");

			GameObject.Destroy(gameObject);

		}
		// Replay contacts consume the item visually, with no notification or sound.
		if(other.tag == "Replay")
		{
			collected = true;
			this.gameObject.renderer.enabled = false;
			Instantiate(effect, transform.position, transform.rotation);
			GameObject.Destroy(gameObject);
		}
		// Only spawns the effect, and the item is neither marked collected nor destroyed, so each
		// entry spawns another effect.
		if(other.tag == "ReplayGame")
		{
			Instantiate(effect, transform.position, transform.rotation);
		}
	}
}
