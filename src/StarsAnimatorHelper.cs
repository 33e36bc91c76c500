/*
 * Relays animation events to NotificationCenter, posting one fixed notification name per event;
 * the int argument is ignored, so listeners only learn that the point was reached.
 */
using UnityEngine;
/**
 * forwards animation events as notifications
 * */
public class StarsAnimatorHelper : MonoBehaviour {
	
	#region Animation events
	public void AnimationEnded(int value)
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnAnimationEnd");
	}
	
	public void StatisticsAnimationMiddle(int value)
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnStatisticsAnimMiddle");
	}
	
	public void UnLockAnimMiddle(int value)
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnUnLockAnimMiddle");
	}
	#endregion
}
