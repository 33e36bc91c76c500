/*
 * Refreshes the attached UILabel with a count from StatisticsCollector when enabled and whenever a
 * CheckStars or OnLevelUnlocked notification arrives, since OnEnable registers this component as
 * an observer of both names.
 */
using UnityEngine;
/**
 * shows the user's stars, tickets or secrets count on the attached label
 * */
public class StarCounterSelectMenu : MonoBehaviour
{
	#region Public members
	public bool ticket = false;
    public bool secret = false;
	#endregion
	
	#region Private members
	private	UILabel	label;
	#endregion
	
	#region Unity lifecycle
	void  Start ()
	{

	}
	
	void OnEnable()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, "OnLevelUnlocked");
		NotificationCenter.DefaultCenter.AddObserver (this, "CheckStars");
		initialize ();
	}
	
	void OnMidlleScaleFinish ()
	{
		initialize ();	
	}
	
	void OnDisable()
	{
		
	}
	
	public void CheckStars()
	{
		initialize ();
	}
	
	public void OnLevelUnlocked()
	{
		initialize ();
	}
	
	void initialize()
	{
		if (this.label == null) {
			// The label is looked up once and then cached for later refreshes.
			this.label = gameObject.GetComponent<UILabel> ();		
		}

        // Ticket takes priority: with both flags set the ticket count is shown, and secrets appear
        // only when secret is true and ticket is false.
        if (!ticket && !secret) {
            this.label.text = StatisticsCollector.getUserStarsStatic () + string.Empty;
        } 
        else if (ticket) {
            this.label.text = StatisticsCollector.getUserTicketsStatic () + string.Empty;
        }
        else {
            this.label.text = StatisticsCollector.getSecrets () + string.Empty;
        }
	}
	
	void Update ()
	{
	
	}
	#endregion
}
