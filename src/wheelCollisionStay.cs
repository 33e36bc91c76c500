/*
 * Tracks whether a wheel touches ground. On first entering a trigger tagged Wreckler, it spawns
 * the effect and plays the sound if effects are enabled. It then posts OnKilled, or
 * OnKilledPlayer2 for the second player. poped keeps this to once per wheel.
 */
using UnityEngine;

public class wheelCollisionStay : MonoBehaviour {
    public bool grounded = false;

	private bool poped = false;
	public AudioClip soundfx;
	public GameObject effect;
	private bool playEffects = true;
    public bool player2;
	
	void Awake()
	{
		// Read once, so toggling sound effects later does not affect this wheel.
		playEffects=StatisticsCollector.isSfxEnabled();
	}

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{

	}

	void OnTriggerEnter(Collider other) 
	{
		if(poped)
		{
			return;
		}
		
		if(other.tag == "Wreckler")
		{
			poped = true;
			
			Instantiate(effect, transform.position, transform.rotation);
			
			if(soundfx && playEffects)
                AudioSource.PlayClipAtPoint(soundfx, transform.position, 0.7F);

            if (!player2)
                NotificationCenter.DefaultCenter.PostNotification(this, "OnKilled");
            else
                NotificationCenter.DefaultCenter.PostNotification(this, "OnKilledPlayer2");
		}
	} 
    void OnCollisionEnter(Collision collision)    {
        grounded = true;
    }

    /// <summary>
    /// Any exit clears grounded, even while another contact remains.
    /// </summary>
    void OnCollisionExit(Collision collisionInfo)    {
        grounded = false;
    }
}
