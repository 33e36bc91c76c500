/*
 * Samples the visible bike's parts every 0.2 seconds into one text string and writes it to a
 * replay file when a save is requested. StartRecord clears the string and turns sampling on.
 * SaveReplay and SaveTournamentReplay mark the recording stopped but leave sampling on, so the
 * next tick appends one last sample and writes the file. StopRecord also turns sampling off, so no
 * file is written after it. Pause changes sampling only while a recording is running.
 */
using System.Globalization;
using UnityEngine;

public class Recorder : MonoBehaviour {
	
	private bool saveEnabled;
	private string saveString;
	
	public GameObject[] leftbike;
	public GameObject[] rightbike;
	
	private int pack;
	/// <summary>
	/// -1 means no level was given; in tournament mode, the per-level file is written only when a
	/// level is known.
	/// </summary>
	private int level = -1;
	
	private bool stoped = true;
	
	private bool tournament = false;
	
	void Start() {
		// Sampling starts at once and repeats every 0.2 s for the object's lifetime; SavePosition
		// does nothing while saveEnabled is false.
		InvokeRepeating("SavePosition", 0, 0.2f);
	}
	
	public void StartRecord() {
		saveString = string.Empty;
		stoped = false;
		saveEnabled = true;
	}
	
	public void StopRecord() {
		saveEnabled = false;
		stoped = true;
	}
	
	public void Pause(bool pause) {
		if (stoped) return;
		if (pause) {
			saveEnabled = false;
		}
		else {
			saveEnabled = true;
		}
	}
	
	public void SaveReplay(int mpack, int mlevel) {
		pack = mpack;
		level = mlevel;
		stoped = true;
	}

	public void SaveTournamentReplay(bool save, int mpack, int mlevel) {
		if (!save) {
			tournament = true;
			stoped = true;
		}
		else {
			tournament = true;
			pack = mpack;
			level = mlevel;
			stoped = true;
		}
	}
	
	void SavePosition() {
		
		if (saveEnabled) {
			
			string elem = Time.time.ToString(CultureInfo.InvariantCulture)+",";
			string line = string.Empty;
			string rot = string.Empty;
			
			// set visible bike
			if (rightbike[0].activeInHierarchy) {
				// right is active
				elem += "0" + "|";
				// Each sample is one line: a '+', the time, 0 for the right bike or 1 for the
				// left, then x,y,z for each part, then each part's z rotation, all separated by
				// '|'.
				for (int i = 0; i < rightbike.Length; i++) {
					line += rightbike[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + rightbike[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "," + rightbike[i].transform.position.z.ToString(CultureInfo.InvariantCulture) + "|";
					rot += rightbike[i].transform.rotation.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + "|";
				}
				elem += line + rot;
			}
			else {
				elem += "1" + "|";
				for (int i = 0; i < leftbike.Length; i++) {
					line += leftbike[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + leftbike[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "," + leftbike[i].transform.position.z.ToString(CultureInfo.InvariantCulture) + "|";
					rot += leftbike[i].transform.rotation.eulerAngles.z.ToString(CultureInfo.InvariantCulture) + "|";
				}
				elem += line + rot;
			}
			
			// append position to save data
			saveString += "\n+"+elem;
			
			if (stoped) {
				saveEnabled = false;
				
				if (saveString != null && saveString.Length > 0) {
					if (!tournament) {
						// The file name joins the pack and level digits directly, so pack 2 and
						// level 13 give 213 plus the replay extension.
						Save.SaveTextFile(Application.persistentDataPath+"/"+pack+level+GlobalVar.REPLAY_EXTENSION, saveString);
					}
					else {
						if (level > -1) {
							Save.SaveTextFile(Application.persistentDataPath+"/"+pack+level+GlobalVar.REPLAY_EXTENSION, saveString);
						}
						
						Save.SaveTextFile(Application.persistentDataPath+"/"+GlobalVar.BEST_REPLAY_TEMP, saveString);
					}
				}
			}
		}
		
	}
	
	void Update() {
		
	}
	
}
