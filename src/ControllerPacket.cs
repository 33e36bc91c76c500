/*
 * Holds one pad's button, stick, d-pad and trigger state for a single frame. Copy gives an
 * independent snapshot, because every field is a value type that MemberwiseClone copies.
 */
using UnityEngine;

public class ControllerPacket {
	public float leftStickX;
	public float leftStickY;
	public float rightStickX;
	public float rightStickY;
	public bool leftAsDown;
	public bool rightAsDown;
	public bool butX;
	public bool butY;
	public bool butA;
	public bool butB;
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public bool leftTop;
	public float leftTrigger;
	public bool rightTop;
	public float rightTrigger;
	public bool pause;
	
	
	public ControllerPacket Copy(){
		return (ControllerPacket)this.MemberwiseClone ();
	}
}
