/*
 * A shop entry whose locker overlay mirrors its locked flag. When clicked, it posts its data
 * through NotificationCenter: "OnLockedItemSelected" with both prices while locked, or
 * "OnItemSelected" with only the id and sprite name otherwise.
 */
using UnityEngine;
using System.Collections;

//Shops preview sprite

public class ShopItem : MonoBehaviour {

	
	public GameObject locker;
	public int itemID;
	public int ticketPrice;
	public int secretPrice;
	public string spriteName;
	private bool locked;
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// locked defaults to false, so an item clicked before SetUp posts as unlocked.
	/// </summary>
	public void SetUp(bool mlocked){
		locked = mlocked;
		locker.SetActive(locked);
	}
	
	public void Clicked(){
		Hashtable ht = new Hashtable();
		if(locked){
			ht.Add ("itemID", itemID);
			ht.Add ("ticketPrice", ticketPrice);
			ht.Add ("secretPrice", secretPrice);
			ht.Add ("spriteName", spriteName);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnLockedItemSelected", ht);
		}
		else{
			ht.Add ("itemID", itemID);
			ht.Add ("spriteName", spriteName);
			NotificationCenter.DefaultCenter.PostNotification(this, "OnItemSelected", ht);
		}
	}
	
	public bool isLocked(){
		return locked;
	}
	
	public void Unlock(){
		locked = false;
		locker.SetActive(locked);	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
