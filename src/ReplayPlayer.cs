/*
 * Replays a recorded run by splitting a text into '+'-separated frames and, in a coroutine,
 * placing each part of either the right-facing or the left-facing bike set frame by frame. Frames
 * come from a TextAsset through StartPlay, which also starts playback, or from a file through
 * Save.LoadReplayFile in LoadLevel and LoadLevelTournament, which only load and leave starting to
 * Play. isReady gates Play and Pause, and isPlaying keeps the coroutine looping. state remembers
 * which bike was shown last: a change of side snaps the parts into place, while consecutive frames
 * of the same side are lerped from oldPositions and oldRotations. At the end of the frames
 * playback either wraps to frame 1 or stops.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class ReplayPlayer : MonoBehaviour {
	/// <summary>
	/// Index of the next frame. Element 0 of the split text is never played, so playback starts and
	/// wraps at 1.
	/// </summary>
	public int position = 1;
	public TextAsset replayAsset;
	public float playSpeed = 0.1f;
	public bool loopReplay = true;
	public GameObject[] leftbike;
	public GameObject[] rightbike;
	public bool game;
	
	private bool isReady = false;
	private bool isPlaying = false;
	private string[] frameArray;
	private float originalPlaySpeed;
	private bool holdspeed = false;
	/// <summary>
	/// Side shown by the previous frame: -1 means none yet, 0 means right, and any other value
	/// means left. A change of side snaps instead of lerping.
	/// </summary>
	private int state = -1;
	private Vector3[] oldPositions = null;
	private float[] oldRotations = null;
	
	public void StartPlay(){
		Prepare ();
	}
	
	void Prepare () {
		// A text with no '+' splits into a single element, so isReady stays false.
		frameArray = replayAsset.text.Split ("+"[0]);
		isPlaying = true;
		if(frameArray.Length > 1){
			isReady = true;
		}
		
		StopAllCoroutines();
		StartCoroutine(PlayReplay());
	}
	
	public void LoadLevel(int level, int pack){
		// A missing or unreadable file comes back as an empty string, which splits into one
		// element and leaves isReady false.
		frameArray = Save.LoadReplayFile (Application.persistentDataPath +"/"+pack+""+level+GlobalVar.REPLAY_EXTENSION).Split ("+"[0]);
		if(frameArray.Length > 1){
			isReady = true;
		}
	}
	
	public void LoadLevelTournament(){
		frameArray = Save.LoadReplayFile (Application.persistentDataPath +"/"+GlobalVar.BEST_REPLAY).Split ("+"[0]);
		if(frameArray.Length > 1){
			isReady = true;
		}
	}
	
	public void Play(){
		if(isReady){
			isPlaying = true;
			StopAllCoroutines();
			StartCoroutine(PlayReplay());
		}
	}
	
	public void Pause(){
		if(!isReady) {
			return;
		}
		isPlaying = !isPlaying;
		if(isPlaying){
			// A frame still running from before the pause is dropped, so only one coroutine plays.
			StopAllCoroutines();
			StartCoroutine(PlayReplay());
		}
	}
	
	public void StopPlay(){
		StopAllCoroutines();
		position = 1;
		state = -1;
		isReady = false;
		isPlaying = false;
	}
	
	IEnumerator PlayReplay(){
		while(isPlaying){
			// Prepare starts the coroutine without checking isReady, so a text with fewer than two
			// frames is caught here.
			if(frameArray.Length < 2){
				isPlaying=false;
				isReady = false;
				yield break;
			}
			
			string tempStep = frameArray[position];
			string[] tempArray = tempStep.Split("|"[0]);
			// The first '|' field is comma-separated, and its second item picks the bike: 0 for
			// right, anything else for left.
			int info = System.Convert.ToInt32(tempArray[0].Split(","[0])[1]);
			// The loop below stops before the final field. For a frame written as
			// header|p0|p1|r0|r1| the split gives 6 fields, so sizeOfPosRot = (6-1)/2 = 2. Then a
			// = 1..2 fill positions and a = 3..4 fill rotations[0..1].
			int sizeOfPosRot = (tempArray.Length-1) / 2;
			
			Vector3[] positions = new Vector3[sizeOfPosRot];
			float[] rotations = new float[sizeOfPosRot];
			// On the first frame after a start or a wrap, the old arrays alias the new ones. That
			// frame takes the snap path anyway, because state is -1.
			if(oldPositions == null) {
				oldPositions = positions;
			}
			if(oldRotations == null) {
				oldRotations = rotations;
			}
			
			for (int a = 1; a<tempArray.Length-1; a++){
				if(a<= sizeOfPosRot){
					string[] tempay = tempArray[a].Split (","[0]);
					positions[a-1] = new Vector3(System.Convert.ToSingle(tempay[0], CultureInfo.InvariantCulture),System.Convert.ToSingle(tempay[1], CultureInfo.InvariantCulture),System.Convert.ToSingle(tempay[2], CultureInfo.InvariantCulture));
				}
				else{
					rotations[a-sizeOfPosRot-1] = System.Convert.ToSingle(tempArray[a], CultureInfo.InvariantCulture);
				}
			}
						
			if(info == 0) { //Right bike
				if(state == -1 || state == 1) {
					foreach(GameObject go in leftbike) {
						go.SetActive(false);
					}
					for(int i = 0; i < rightbike.Length; i++) {
						rightbike[i].transform.position= positions[i];
						rightbike[i].transform.rotation = Quaternion.Euler(new Vector3(0f,0f,rotations[i]));
						rightbike[i].SetActive(true);
					}
					holdspeed = false;
					yield return new WaitForSeconds(playSpeed);
				}
				else {
				    foreach(GameObject go in leftbike) {
						go.SetActive(false);
					}
					
					
					float t = 0.0f;
					float rate = 1.0f / playSpeed;
					while(t < 1.0f) {
						t += Time.deltaTime * rate;
						for(int i = 0; i < rightbike.Length; i++) {
							rightbike[i].transform.position = Vector3.Lerp(oldPositions[i],positions[i],t);
							rightbike[i].transform.rotation = Quaternion.Euler(new Vector3(0f,0f,Mathf.LerpAngle(oldRotations[i],rotations[i],t)));
							rightbike[i].SetActive(true);
						}
						if(t >= 1.0f) {
							// The overshoot past t = 1 is carried into the next frame. For
							// example, with playSpeed 0.1 the rate is 10, and if t jumps from 0.95
							// to 1.12, the next playSpeed becomes 0.1 + 0.12/10 = 0.112.
							playSpeed = originalPlaySpeed + (((t-1.0f) / rate));
							holdspeed = true;
						}
						else {
							holdspeed = false;
							yield return null;
						}
					}
					
				}
				state = info;
			}
			else {	//Left bike
				if(state == 0 || state == -1) {
					foreach(GameObject go in rightbike) {
						go.SetActive(false);
					}
					for(int i = 0; i < leftbike.Length; i++) {
						leftbike[i].transform.position= positions[i];
						// The y rotation of 180 mirrors the left bike, while the recorded angle
						// stays on z.
						leftbike[i].transform.rotation = Quaternion.Euler(new Vector3(0f,180f,rotations[i]));
						leftbike[i].SetActive(true);
					}
					holdspeed = false;
					yield return new WaitForSeconds(playSpeed);
				}
				else {
				    foreach(GameObject go in rightbike) {
						go.SetActive(false);
					}
					
					float t = 0.0f;
					float rate = 1.0f / playSpeed;
					while(t < 1.0f) {
						t += Time.deltaTime * rate;
						for(int i = 0; i < leftbike.Length; i++) {
							leftbike[i].transform.position = Vector3.Lerp(oldPositions[i],positions[i],t);
							leftbike[i].transform.rotation = Quaternion.Euler(new Vector3(0f,180f,Mathf.LerpAngle(oldRotations[i],rotations[i],t)));
							leftbike[i].SetActive(true);
						}
						
						if(t >= 1.0f) {
							playSpeed = originalPlaySpeed + (((t-1.0f) / rate));
							holdspeed = true;
						}
						else {
							holdspeed = false;
							yield return null;
						}
					}
				}
				state = info;
			}
			oldPositions = positions;
			oldRotations = rotations;
			position++;
			// When no overshoot was carried, the next frame returns to the speed captured in
			// Start.
			if(!holdspeed) {
				playSpeed = originalPlaySpeed;
			}
			holdspeed = false;
			if (position >= frameArray.Length) {
				if(loopReplay) {
					// Clearing the old values and state makes the first frame after a wrap snap
					// rather than lerp from the last frame.
					oldPositions = null;
					oldRotations = null;
					position = 1;
					state = -1;
				}
				else {
					oldPositions = null;
					oldRotations = null;
					position = 1;
					state = -1;
					isPlaying = false;
					// With isReady false, Play and Pause do nothing until StartPlay or a Load
					// method runs again.
					isReady = false;
				}
			}
		}
	}
	
	void Start () {
		// Captured before any frame plays, because each frame resets playSpeed to this value.
		originalPlaySpeed = playSpeed;
	
	}
	

}
