/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class EveryPlayMyController : MonoBehaviour {

	void Start () {
		
	}
	
	
	void Update () {
	
	}
}
