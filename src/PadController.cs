/*
 * Turns raw Unity joystick input for up to four pads into per-pad ControllerPacket snapshots and
 * answers button and stick queries from them. Each frame, Update saves the previous snapshot,
 * matches each connected pad's reported name against a table of known names, fills its packet
 * through the reader for that button layout, and then applies a stick dead zone. Queries read
 * those packets by pad index, compare them with the saved snapshot to find new presses, or combine
 * all active pads. Start must run before Update, and Update before any query, because the packet
 * arrays and pad names are only set there.
 */
using UnityEngine;

public class PadController : MonoBehaviour {
	/// <summary>
	/// State for isAnalogPressedLeft and isAnalogPressedRight. It persists between calls and is
	/// shared by every axis passed to those methods.
	/// </summary>
	private bool isLeftAnalogDown = false;
	private bool isRightAnalogDown = false;
	private bool isLeftAnalogPressed = false;
	private bool isRightAnalogPressed = false;
	
	/// <summary>
	/// State for isAnalogPressedTop and isAnalogPressedBottom, kept apart from the left/right flags
	/// so both pairs can track one axis independently.
	/// </summary>
	private bool isTopAnalogDown = false;
	private bool isBottomAnalogDown = false;
	private bool isTopAnalogPressed = false;
	private bool isBottomAnalogPressed = false;
	
	/// <summary>
	/// Stays 0 until the first Update, so until then the multi-pad queries return false or 0.
	/// </summary>
	private int mActivePadCount;
	
	static int mMAXCONTROLLERS = 4;
	static string mVersion="0.03";
	/// <summary>
	/// Current frame's packets, indexed by pad id from 0 to mMAXCONTROLLERS - 1.
	/// </summary>
	private ControllerPacket[] mPadData;
	/// <summary>
	/// Previous frame's packets, used by isPressed to detect a button going from up to down.
	/// </summary>
	private ControllerPacket[] mPadDataOld;
	
private string[] mPadName;

/// <summary>
/// Update tests these entries by position, so reordering them changes which reader handles which
/// pad.
/// </summary>
private string[] mPADS = {
  "NVIDIA Corporation NVIDIA Controller v01",
        "Controller (Wireless Gamepad F710)",
        "XBOX 360 For Windows",               
        "Afterglow Gamepad for Xbox 360",
        "Broadcom Bluetooth HID",
	"Logitech Logitech Cordless RumblePad 2"
	};
	
	public int PadCount(){
		return mActivePadCount;
	}
	
	/// <summary>
	/// Substring match against every table entry. It needs Update to have run so mPadName is set,
	/// and id must be below its length.
	/// </summary>
	public bool KnownPad(int id){
		bool isKnown=false;
		foreach(string s in mPADS){
			if(mPadName[id].Contains(s)) isKnown=true;
		}
		return isKnown;
	}
	
	// Use this for initialization
	void Start () {
		mPadData = new ControllerPacket[mMAXCONTROLLERS];
		mPadDataOld = new ControllerPacket[mMAXCONTROLLERS];
		// Both arrays get a packet in every slot, so queries for any id below four never meet a
		// null packet.
		for(int i=0; i<mMAXCONTROLLERS; i++){
			mPadData[i] = new ControllerPacket();
			mPadDataOld[i] = new ControllerPacket();
		}
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0;i<mMAXCONTROLLERS; i++){
			// Copying before the new read keeps last frame's values for edge detection. Assigning
			// the reference instead would make old and new the same object.
			mPadDataOld[i]=mPadData[i].Copy ();
		}
		
		// The pad count follows whatever Unity reports, up to the four allocated packets; further
		// names, such as stale entries of replugged pads, are not read.
		mPadName = Input.GetJoystickNames ();
		mActivePadCount=Mathf.Min(mPadName.Length, mMAXCONTROLLERS);
		for(int padId=0; padId<mActivePadCount; padId++){
			// Each test is independent, so a name containing more than one entry is read by each
			// matching reader in turn, and the last one wins.
			if(mPadName[padId].Contains(mPADS[0])){
				readSHIELDPAD(padId);
			}
			if(mPadName[padId].Contains(mPADS[1])){
				readXBOX360(padId);
			}
			if(mPadName[padId].Contains(mPADS[2])){
				readXBOX360(padId);
			}
			if(mPadName[padId].Contains(mPADS[3])){
				readXBOX360(padId);
			}
			if(mPadName[padId].Contains(mPADS[4])){
				readSHIELDPAD(padId);
			}
			if(mPadName[padId].Contains(mPADS[5])){
				readRumble2(padId);
			}
			// Runs after whichever reader filled the packet, so the dead zone applies to every
			// layout.
			filterAnalogs(padId);
		} 
	}
	
		
	/// <summary>
	/// Dead zone: a stick value with magnitude below 0.2 becomes 0. For example, 0.15 becomes 0
	/// while -0.25 stays -0.25. Values outside it are not rescaled, and triggers are left
	/// untouched.
	/// </summary>
	private void filterAnalogs(int id){
		float cushion=0.2f;
		if(Mathf.Abs(mPadData[id].leftStickX)<cushion){
			mPadData[id].leftStickX=0.0f;
		}
		if(Mathf.Abs(mPadData[id].leftStickY)<cushion){
			mPadData[id].leftStickY=0.0f;
		}
		if(Mathf.Abs(mPadData[id].rightStickX)<cushion){
			mPadData[id].rightStickX=0.0f;
		}
		if(Mathf.Abs(mPadData[id].rightStickY)<cushion){
			mPadData[id].rightStickY=0.0f;
		}
	}
	private void readXBOX360(int id){
		// Unity joystick numbers start at 1, so pad id 0 reads "joystick 1" buttons and "1_..."
		// axes.
		string idText = (id+1).ToString ();
		
		
		mPadData[id].butX = Input.GetButton ("joystick "+idText+" button 2")?true:false;
		mPadData[id].butY = Input.GetButton ("joystick "+idText+" button 3")?true:false;		
		mPadData[id].butA = Input.GetButton ("joystick "+idText+" button 0")?true:false;
		mPadData[id].butB = Input.GetButton ("joystick "+idText+" button 1")?true:false;
	
		mPadData[id].leftTop = Input.GetButton ("joystick "+idText+" button 4")?true:false;
		mPadData[id].rightTop = Input.GetButton ("joystick "+idText+" button 5")?true:false;
		mPadData[id].leftAsDown = Input.GetButton ("joystick "+idText+" button 8")?true:false;
		mPadData[id].rightAsDown = Input.GetButton ("joystick "+idText+" button 9")?true:false;
		
		// These names must exist as axes in the project's input settings for GetAxis to return
		// data.
		mPadData[id].leftStickX = Input.GetAxis (idText+"_X axis");
		mPadData[id].leftStickY = Input.GetAxis (idText+"_Y axis");
		mPadData[id].rightStickX = Input.GetAxis (idText+"_4th axis");
		mPadData[id].rightStickY = Input.GetAxis (idText+"_5th axis");
		
		// The d-pad arrives as two axes, and the sign picks the direction. Here a negative
		// horizontal value means left, and a positive vertical value means up.
		float leftRightAxis = Input.GetAxis (idText+"_6th axis");
		mPadData[id].left = leftRightAxis<0?true:false;
		mPadData[id].right = leftRightAxis>0?true:false;
		
		float upDownAxis = Input.GetAxis (idText+"_7th axis");
		mPadData[id].up = upDownAxis>0?true:false;
		mPadData[id].down = upDownAxis<0?true:false;
		
		// Triggers are read as analog axes and are not dead-zone filtered.
		mPadData[id].leftTrigger = Input.GetAxis (idText+"_9th axis");
		mPadData[id].rightTrigger = Input.GetAxis (idText+"_10th axis");
		
		mPadData[id].pause = Input.GetButton ("joystick "+idText+" button 7")?true:false;
	}
	
	private void readRumble2(int id){
		string idText = (id+1).ToString ();		
		
		
		mPadData[id].butX = Input.GetButton ("joystick "+idText+" button 0")?true:false;
		mPadData[id].butY = Input.GetButton ("joystick "+idText+" button 3")?true:false;		
		mPadData[id].butA = Input.GetButton ("joystick "+idText+" button 1")?true:false;
		mPadData[id].butB = Input.GetButton ("joystick "+idText+" button 2")?true:false;
	
		mPadData[id].leftTop = Input.GetButton ("joystick "+idText+" button 4")?true:false;
		mPadData[id].rightTop = Input.GetButton ("joystick "+idText+" button 5")?true:false;
		mPadData[id].leftAsDown = Input.GetButton ("joystick "+idText+" button 10")?true:false;
		mPadData[id].rightAsDown = Input.GetButton ("joystick "+idText+" button 11")?true:false;
		
		mPadData[id].leftStickX = Input.GetAxis (idText+"_X axis");
		mPadData[id].leftStickY = Input.GetAxis (idText+"_Y axis");
		mPadData[id].rightStickX = Input.GetAxis (idText+"_3rd axis");
		mPadData[id].rightStickY = Input.GetAxis (idText+"_4th axis");
		
		float leftRightAxis = Input.GetAxis (idText+"_5th axis");
		mPadData[id].left = leftRightAxis<0?true:false;
		mPadData[id].right = leftRightAxis>0?true:false;
		
		float upDownAxis = Input.GetAxis (idText+"_6th axis");
		// In this layout the vertical d-pad axis has the opposite sign: positive means down.
		mPadData[id].down = upDownAxis>0?true:false;
		mPadData[id].up = upDownAxis<0?true:false;
		
		// This layout reports triggers as buttons, so the value is only ever 0.0 or 1.0.
		mPadData[id].leftTrigger = Input.GetButton ("joystick "+idText+" button 6")?1.0f:0.0f;
		mPadData[id].rightTrigger = Input.GetButton ("joystick "+idText+" button 7")?1.0f:0.0f;
		
		mPadData[id].pause = Input.GetButton ("joystick "+idText+" button 9")?true:false;
	}
	
	private void readSHIELDPAD(int id){
		string idText = (id+1).ToString ();
		
		
		mPadData[id].butX = Input.GetButton ("joystick "+idText+" button 2")?true:false;
		mPadData[id].butY = Input.GetButton ("joystick "+idText+" button 3")?true:false;		
		mPadData[id].butA = Input.GetButton ("joystick "+idText+" button 0")?true:false;
		mPadData[id].butB = Input.GetButton ("joystick "+idText+" button 1")?true:false;
	
		mPadData[id].leftTop = Input.GetButton ("joystick "+idText+" button 4")?true:false;
		mPadData[id].rightTop = Input.GetButton ("joystick "+idText+" button 5")?true:false;
		mPadData[id].leftAsDown = Input.GetButton ("joystick "+idText+" button 8")?true:false;
		mPadData[id].rightAsDown = Input.GetButton ("joystick "+idText+" button 9")?true:false;
		
		mPadData[id].leftStickX = Input.GetAxis (idText+"_X axis");
		mPadData[id].leftStickY = Input.GetAxis (idText+"_Y axis");
		mPadData[id].rightStickX = Input.GetAxis (idText+"_3rd axis");
		mPadData[id].rightStickY = Input.GetAxis (idText+"_4th axis");
		
		float leftRightAxis = Input.GetAxis (idText+"_5th axis");
		mPadData[id].left = leftRightAxis<0?true:false;
		mPadData[id].right = leftRightAxis>0?true:false;
		
		float upDownAxis = Input.GetAxis (idText+"_6th axis");
		// Negative on the vertical d-pad axis means up here, as in readRumble2.
		mPadData[id].up = upDownAxis<0?true:false;
		mPadData[id].down = upDownAxis>0?true:false;
		
		// The left trigger comes from the higher-numbered axis and the right from the lower one.
		mPadData[id].leftTrigger = Input.GetAxis (idText+"_13th axis");
		mPadData[id].rightTrigger = Input.GetAxis (idText+"_12th axis");
		
		mPadData[id].pause = Input.GetButton ("joystick "+idText+" button 10")?true:false;
	}
	
	
	/// <summary>
	/// Level check: true on every frame the button is held. Enum values without a case fall through
	/// to false.
	/// </summary>
	public bool isDown(int id, ControllerButtons b){
		switch(b){
		case ControllerButtons.LAS_BUTTON:		
				return mPadData[id].leftAsDown;			
		case ControllerButtons.RAS_BUTTON:
				return mPadData[id].rightAsDown;		
		case ControllerButtons.BUTX:
				return mPadData[id].butX;		
		case ControllerButtons.BUTY:			
				return mPadData[id].butY;		
		case ControllerButtons.BUTA:
				return mPadData[id].butA;		
		case ControllerButtons.BUTB:
				return mPadData[id].butB;		
		case ControllerButtons.UP:
				return mPadData[id].up;		
		case ControllerButtons.DOWN:
				return mPadData[id].down;		
		case ControllerButtons.LEFT:
				return mPadData[id].left;		
		case ControllerButtons.RIGHT:
				return mPadData[id].right;		
		case ControllerButtons.LEFTTOP:
				return mPadData[id].leftTop;		
		case ControllerButtons.RIGHTTOP:
				return mPadData[id].rightTop;		
		case ControllerButtons.PAUSE:
				return mPadData[id].pause;		
		}
		return false;
	}
	
	/// <summary>
	/// Edge check: true only on the first frame a button is down. A button held for three frames
	/// gives true, false, false. This relies on Update copying mPadData into mPadDataOld before
	/// each read.
	/// </summary>
	public bool isPressed(int id, ControllerButtons b){
		switch(b){
		case ControllerButtons.LAS_BUTTON:		
				// a and c are declared in this case but scoped to the whole switch block, which is
				// why later cases assign them without declaring them.
				bool a=mPadData[id].leftAsDown;
				bool c=!mPadDataOld[id].leftAsDown;
				return a&&c;			
		case ControllerButtons.RAS_BUTTON:
				a=mPadData[id].rightAsDown;
				c=!mPadDataOld[id].rightAsDown;
				return a&&c;		
		case ControllerButtons.BUTX:
				a=mPadData[id].butX;
				c=!mPadDataOld[id].butX;
				return a&&c;		
		case ControllerButtons.BUTY:			
				a=mPadData[id].butY;
				c=!mPadDataOld[id].butY;
				return a&&c;		
		case ControllerButtons.BUTA:
				a=mPadData[id].butA;
				c=!mPadDataOld[id].butA;
				return a&&c;		
		case ControllerButtons.BUTB:
				a=mPadData[id].butB;
				c=!mPadDataOld[id].butB;
				return a&&c;		
		case ControllerButtons.UP:
				a=mPadData[id].up;
				c=!mPadDataOld[id].up;
				return a && c?true:false;		
		case ControllerButtons.DOWN:
				a=mPadData[id].down;
				c=!mPadDataOld[id].down;
				return a && c;		
		case ControllerButtons.LEFT:
				a=mPadData[id].left;
				c=!mPadDataOld[id].left;
				return a && c?true:false;		
		case ControllerButtons.RIGHT:
				a=mPadData[id].right;
				c=!mPadDataOld[id].right;
				return a && c;		
		case ControllerButtons.LEFTTOP:
				a=mPadData[id].leftTop;
				c=!mPadDataOld[id].leftTop;
				return a&&c;		
		case ControllerButtons.RIGHTTOP:
				a=mPadData[id].rightTop;
				c=!mPadDataOld[id].rightTop;
				return a&&c;		
		case ControllerButtons.PAUSE:
				a=mPadData[id].pause;
				c=!mPadDataOld[id].pause;
				return a&&c;		
		}
		return false;
	}
	
	/// <summary>
	/// Analog axes without a case return 0.0.
	/// </summary>
	public float getAnalog(int id, ControllerAnalogs c){
		switch(c){
		case ControllerAnalogs.LEFTX:
			return mPadData[id].leftStickX;
		case ControllerAnalogs.LEFTY:
			return mPadData[id].leftStickY;		
		case ControllerAnalogs.RIGHTX:
			return mPadData[id].rightStickX;		
		case ControllerAnalogs.RIGHTY:
			return mPadData[id].rightStickY;		
		case ControllerAnalogs.LEFTTRIGGER:
			return mPadData[id].leftTrigger;		
		case ControllerAnalogs.RIGHTTRIGGER:
			return mPadData[id].rightTrigger;		
		}
		return 0.0f;
	}
	//------------- multi device functions
	public bool isDown(ControllerButtons b){
		// True if any active pad reports the button. Pads beyond mActivePadCount are ignored.
		for(int i=0;i<mActivePadCount;i++){
			if(isDown(i,b)){
				return true;
			}
		}
		return false;
	}
	public bool isPressed(ControllerButtons b){
		for(int i=0;i<mActivePadCount;i++){
			if(isPressed(i,b)){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Sums the axis across active pads and clamps the result to -1..1. For example, 0.8 + 0.5
	/// gives 1.0, while 0.8 + -0.8 cancel to 0.
	/// </summary>
	public float getAnalog(ControllerAnalogs c){
		float v=0.0f;
		for(int i=0;i<mActivePadCount;i++){
			v+=getAnalog(i,c);
		}
		if(v<-1.0f)v=-1.0f;
		if(v>1.0f)v=1.0f;
		return v;
	}

	/// <summary>
	/// Reports the release of a push to the negative side, not the push itself. Summed values of
	/// -0.5, -0.7, 0 over three calls give false, false, true, and a further 0 gives false.
	/// </summary>
	public bool isAnalogPressedLeft(ControllerAnalogs c){
    
		// Sum up value from all controllers:
		float v=0.0f;
		for(int i=0;i<mActivePadCount;i++){
			v+=getAnalog(i,c);
		}
		if(v<-1.0f)v=-1.0f;
		if(v>1.0f)v=1.0f;
		
		// The flags advance on each call, not each frame, so a second call in the same frame after
		// a release returns false.
		if(v < 0.0f){
			isLeftAnalogDown = true;
			isLeftAnalogPressed = false;
		} else {
			if(isLeftAnalogDown){
				isLeftAnalogPressed = true;
			} else {
				isLeftAnalogPressed = false;
			}
			isLeftAnalogDown = false;
		}
		
		return isLeftAnalogPressed;
	}
	
	/// <summary>
	/// Mirror of isAnalogPressedLeft for the positive side: true on the first call after a positive
	/// summed value returns to zero or below.
	/// </summary>
	public bool isAnalogPressedRight(ControllerAnalogs c){
		// Sum up value from all controllers:
		float v=0.0f;
		for(int i=0;i<mActivePadCount;i++){
			v+=getAnalog(i,c);
		}
		if(v<-1.0f)v=-1.0f;
		if(v>1.0f)v=1.0f;
		
		if(v > 0.0f){
			isRightAnalogDown = true;
			isRightAnalogPressed = false;
		} else {
			if(isRightAnalogDown){
				isRightAnalogPressed=true;
			} else {
				isRightAnalogPressed = false;
			}
			isRightAnalogDown = false;
		}
		
		return isRightAnalogPressed;		
	}
	
	/// <summary>
	/// Same negative-side release test as isAnalogPressedLeft, with its own flags so it can watch a
	/// different axis in the same frame.
	/// </summary>
	public bool isAnalogPressedTop(ControllerAnalogs c){
    
		// Sum up value from all controllers:
		float v=0.0f;
		for(int i=0;i<mActivePadCount;i++){
			v+=getAnalog(i,c);
		}
		if(v<-1.0f)v=-1.0f;
		if(v>1.0f)v=1.0f;
		
		if(v < 0.0f){
			isTopAnalogDown = true;
			isTopAnalogPressed = false;
		} else {
			if(isTopAnalogDown){
				isTopAnalogPressed = true;
			} else {
				isTopAnalogPressed = false;
			}
			isTopAnalogDown = false;
		}
		
		return isTopAnalogPressed;
	}
	
	/// <summary>
	/// Positive-side release test like isAnalogPressedRight, using the bottom flags.
	/// </summary>
	public bool isAnalogPressedBottom(ControllerAnalogs c){
		// Sum up value from all controllers:
		float v=0.0f;
		for(int i=0;i<mActivePadCount;i++){
			v+=getAnalog(i,c);
		}
		if(v<-1.0f)v=-1.0f;
		if(v>1.0f)v=1.0f;
		
		if(v > 0.0f){
			isBottomAnalogDown = true;
			isBottomAnalogPressed = false;
		} else {
			if(isBottomAnalogDown){
				isBottomAnalogPressed=true;
			} else {
				isBottomAnalogPressed = false;
			}
			isBottomAnalogDown = false;
		}
		
		return isBottomAnalogPressed;		
	}
}
