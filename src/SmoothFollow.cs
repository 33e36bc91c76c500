/*
 * Each LateUpdate moves the camera's parent to follow a target: x follows directly, y is damped
 * toward the target or held when onlyX is set, and z is set to -distance. The camera itself sits
 * under that parent. setDirection and StartGame slide it locally with iTween, and ChangeCameraSize
 * zooms it. StartLevelShowcase uses the bounds from setLimitsToCam to fit the level into the
 * orthographic view. If the level overflows that view, it ping-pongs the parent between the two
 * ends. Because LateUpdate rewrites the parent's position whenever target is set, the showcase pan
 * only holds while no target is assigned.
 */
using UnityEngine;

// This camera smoothes out rotation around the y-axis and height over time.

// Place this script on the camera you want to control.
[AddComponentMenu("Camera-Control/Smooth Follow C#")]
public class SmoothFollow : MonoBehaviour {
		// The target we are following
	public Transform target;
	//only looks at x
	public bool onlyX;
	// The distance in the y axis the camera is behind the target
	public float distance = 7.9f;
	public float heightDamping = 2.0f;
	public float horizDumping = 2.0f;
	/// <summary>
	/// All following and panning move this parent, so the camera must have one.
	/// </summary>
	private Transform mparent;
	private Vector3 horPos;
	
	
	public float showCaseSpeed = 10.0f;
	/// <summary>
	/// Size StartGame zooms to: 4.8, or 4.2 when Start sees splitscreen. EndGame zooms from it out
	/// to 5.7.
	/// </summary>
	private float zoomLevel = 4.8f;
	public bool splitscreen;
	
	//splitscreenmod
	private Camera camera;
	/// <summary>
	/// Level bounds in world units, set by setLimitsToCam and read only by StartLevelShowcase.
	/// Until they are set, all four are 0.
	/// </summary>
	private float left;
	private float right;
	private float top;
	private float bottom;

	
	void Awake () {
		camera = gameObject.GetComponent<Camera>();
		
		mparent = transform.parent;
		
	}
	
	void Start () {
		if(splitscreen){
			zoomLevel = 4.2f;
		}
	}
	
	/// <summary>
	/// Restricts this camera to the top half of the viewport: y starts at 0.5 and the height is
	/// 0.5.
	/// </summary>
	public void SetUpSplitTopCamera(){
		camera.rect = new Rect(0,0.5f, 1, 0.5f);
		
	}
	
	public void SetupBottomCamera(){
		camera.enabled = true;
	}
	
	/// <summary>
	/// Only the camera's local x changes, so the parent keeps following while the view shifts 2
	/// units to one side.
	/// </summary>
	public void setDirection(bool right){
		if(right){
			iTween.MoveTo(gameObject, iTween.Hash("x", 2.0f, "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.linear));
		}
		else{
			iTween.MoveTo(gameObject, iTween.Hash("x", -2.0f, "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.linear));
		}
	}
	
	public void StartGame(){
		iTween.MoveTo(gameObject, iTween.Hash("x", 2.0f,"y", 0.54f, "isLocal", true, "time", 0.2f, "easetype", iTween.EaseType.linear));
		// iTween calls ChangeCameraSize by name with each value, so that method must stay public
		// and keep its name.
		iTween.ValueTo(gameObject, iTween.Hash("from", camera.orthographicSize, "to", zoomLevel, "time", 0.3f, "onupdate","ChangeCameraSize", "onupdatetarget", gameObject));	
	}
	
	public void EndGame(){
		iTween.ValueTo(gameObject, iTween.Hash("from", zoomLevel, "to", 5.7f, "time", 0.5f, "onupdate","ChangeCameraSize", "onupdatetarget", gameObject));	
	}
	
	public void ChangeCameraSize(float size){
		camera.orthographicSize = size;
	}
	
	
	
	
	void LateUpdate () {
		// With no target nothing moves, which leaves the parent free for the showcase tween.
		if (!target)
			return;

	
		float wantedHeight = target.position.y;
		float currentHeight = mparent.position.y;
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		horPos = target.position;
		if(!onlyX){
			horPos.y = currentHeight;
		}
		else{
			horPos.y = mparent.position.y;
		}
		horPos.z = -distance;
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		mparent.position = horPos;

		
	}
	
	public void setLimitsToCam(float borderLeft, float borderRight, float borderTop, float borderBottom){
		left = borderLeft;
		right = borderRight;
		top = borderTop;
		bottom = borderBottom;
	}
	
	
	public void StopShowcase(){
		// GetComponentInParent checks this object first and then its parents, and only the first
		// iTween found is disabled.
		if(gameObject.GetComponentInParent<iTween>() != null){
			iTween tween = gameObject.GetComponentInParent<iTween>();
			tween.enabled = false;
		}
	}
	
	public void StartLevelShowcase(Vector3 startPos){
		// Chooses a case by level shape. The view spans the level's width or height, and the
		// parent then either centres on the level or pans along the side that does not fit.
		float levelWidth = right - left;
		float levelHeight = top - bottom;
		
		//auto shift around in the level
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		// x>y
		if(levelWidth > levelHeight){
			//y < 50 % von x
			float halfLevelHeight = levelHeight *20/40;
			// halfLevelHeight is levelHeight/2, so this branch needs a level at least 100 high.
			if(halfLevelHeight >= 50){
				//kamera y < bildschirmhšhe x/y aufloesung
				float tempCameraSizeHeight = levelWidth * screenHeight/screenWidth;
				float followHeight = levelHeight - tempCameraSizeHeight;
				if(followHeight > 20){
					// The speed is followHeight/4 capped at 20, so 60 gives 15 and 100 gives 20.
					// When followHeight is 20 or less, the value from the inspector or an earlier
					// call is kept.
					showCaseSpeed = followHeight*5/20;
					if(showCaseSpeed > 20)
						showCaseSpeed = 20.0f;
				}
				float screenTop = top- tempCameraSizeHeight/2;
				float screenBot = bottom + tempCameraSizeHeight/2;
				float screenX = right-levelWidth/2;
				
				// Clears the local offset from setDirection or StartGame, so the view is centred
				// on the parent.
				transform.localPosition = Vector3.zero;
				// Half the view height that spans the level's width on this screen, e.g. 56.25 for a
				// 200-wide level on 16:9.
				camera.orthographicSize = tempCameraSizeHeight/2;
				
				if(tempCameraSizeHeight >= levelHeight){
					float screenY = top-(levelHeight/2);
					mparent.position = new Vector3(screenX,screenY,mparent.position.z);
				}
				else if (Mathf.Abs (bottom - startPos.y) < Mathf.Abs(top - startPos.y)){
					mparent.position = new Vector3(screenX,screenBot,mparent.position.z);
					iTween.MoveTo(mparent.gameObject, iTween.Hash("y",screenTop,"speed",showCaseSpeed,"easetype", iTween.EaseType.linear, "delay", 0.5f, "name", "showcaseTween", "looptype", iTween.LoopType.pingPong));
				}
				else{
					mparent.position = new Vector3(screenX,screenTop,mparent.position.z);
					iTween.MoveTo(mparent.gameObject, iTween.Hash("y",screenBot,"speed",showCaseSpeed,"easetype", iTween.EaseType.linear, "delay", 0.5f, "name", "showcaseTween", "looptype", iTween.LoopType.pingPong));
				}
				
				
				
			}
			// x > 40%
			else{
				
				// Here the view spans the level's height instead. For example, a 300×80 level on
				// 16:9 shows about 142.2 of width, so followWidth ≈ 157.8 and the speed is capped
				// at 20. The pan then runs between left+71.1 and right-71.1.
				float tempCameraSizeWidth = levelHeight * screenWidth/screenHeight;
				float followWidth = levelWidth - tempCameraSizeWidth;
				if(followWidth > 20){
					showCaseSpeed = followWidth*5/20;
					if(showCaseSpeed > 20)
						showCaseSpeed = 20.0f;
				}
				float screenLeft = left + tempCameraSizeWidth/2;
				float screenRight = right - tempCameraSizeWidth/2;
				float screenY = top-levelHeight/2;
				
				transform.localPosition = Vector3.zero;
				// Sets the orthographic size to half the level height.
				camera.orthographicSize = levelHeight*20/40f;
				if(tempCameraSizeWidth >= levelWidth){
					float screenX = right-(levelWidth/2);
					mparent.position = new Vector3(screenX,screenY,mparent.position.z);
				}
				else if (Mathf.Abs (left - startPos.x) < Mathf.Abs(right - startPos.x)){
					mparent.position = new Vector3(screenLeft,screenY,mparent.position.z);
					iTween.MoveTo(mparent.gameObject, iTween.Hash("x",screenRight,"speed",showCaseSpeed,"easetype", iTween.EaseType.linear, "delay", 0.5f, "name", "showcaseTween", "looptype", iTween.LoopType.pingPong));
				}
				else{
					mparent.position = new Vector3(screenRight,screenY,mparent.position.z);
					iTween.MoveTo(mparent.gameObject, iTween.Hash("x",screenLeft,"speed",showCaseSpeed,"easetype", iTween.EaseType.linear, "delay", 0.5f, "name", "showcaseTween", "looptype", iTween.LoopType.pingPong));
				}
			}
		}
		//y>x
		else if(levelHeight > levelWidth){
				// Tall levels use the same vertical pan as the wide-and-high case above.
				float tempCameraSizeHeight = levelWidth * screenHeight/screenWidth;
				float followHeight = levelHeight - tempCameraSizeHeight;
				if(followHeight > 20){
					showCaseSpeed = followHeight*5/20;
					if(showCaseSpeed > 20)
						showCaseSpeed = 20.0f;
				}
			
				float screenTop = top- tempCameraSizeHeight/2;
				float screenBot = bottom + tempCameraSizeHeight/2;
				float screenX = right-levelWidth/2;
			
				transform.localPosition = Vector3.zero;
				camera.orthographicSize = tempCameraSizeHeight/2;
			
				if(tempCameraSizeHeight >= levelHeight){
					float screenY = top-(levelHeight/2);
					mparent.position = new Vector3(screenX,screenY,mparent.position.z);
				}
				else if (Mathf.Abs (bottom - startPos.y) < Mathf.Abs(top - startPos.y)){
					mparent.position = new Vector3(screenX,screenBot,mparent.position.z);
					iTween.MoveTo(mparent.gameObject, iTween.Hash("y",screenTop,"speed",showCaseSpeed,"easetype", iTween.EaseType.linear, "delay", 0.5f, "name", "showcaseTween", "looptype", iTween.LoopType.pingPong));
				}
				else{
					mparent.position = new Vector3(screenX,screenTop,mparent.position.z);
					iTween.MoveTo(mparent.gameObject, iTween.Hash("y",screenBot,"speed",showCaseSpeed,"easetype", iTween.EaseType.linear, "delay", 0.5f, "name", "showcaseTween", "looptype", iTween.LoopType.pingPong));
				}
		}
		//x==y
		else {
			//y < 50 % von x
			float halfLevelHeight = levelHeight *20/40;
			// Square levels of height 60 or more pan vertically. Smaller ones are centred with
			// size levelHeight/2.
			if(halfLevelHeight >= 30){
				//kamera y < bildschirmhšhe x/y aufloesung
				float tempCameraSizeHeight = levelWidth * screenHeight/screenWidth;
				float followHeight = levelHeight - tempCameraSizeHeight;
				if(followHeight > 20){
					showCaseSpeed = followHeight*5/20;
					if(showCaseSpeed > 20)
						showCaseSpeed = 20.0f;
				}
				float screenTop = top- tempCameraSizeHeight/2;
				float screenBot = bottom + tempCameraSizeHeight/2;
				float screenX = right-levelWidth/2;
				
				transform.localPosition = Vector3.zero;
				camera.orthographicSize = tempCameraSizeHeight/2;
				
				if(tempCameraSizeHeight >= levelHeight){
					float screenY = top-(levelHeight/2);
					mparent.position = new Vector3(screenX,screenY,mparent.position.z);
				}
				else if (Mathf.Abs (bottom - startPos.y) < Mathf.Abs(top - startPos.y)){
					mparent.position = new Vector3(screenX,screenBot,mparent.position.z);
					iTween.MoveTo(mparent.gameObject, iTween.Hash("y",screenTop,"speed",showCaseSpeed,"easetype", iTween.EaseType.linear, "delay", 0.5f, "name", "showcaseTween", "looptype", iTween.LoopType.pingPong));
				}
				else{
					mparent.position = new Vector3(screenX,screenTop,mparent.position.z);
					iTween.MoveTo(mparent.gameObject, iTween.Hash("y",screenBot,"speed",showCaseSpeed,"easetype", iTween.EaseType.linear, "delay", 0.5f, "name", "showcaseTween", "looptype", iTween.LoopType.pingPong));
				}
			}
			// x > 40%
			else{
				float screenY = top-levelHeight/2;
				float screenX = right-(levelWidth/2);
				
				transform.localPosition = Vector3.zero;
				camera.orthographicSize = halfLevelHeight;
				mparent.position = new Vector3(screenX,screenY,mparent.position.z);
			}
		}
	}
}
