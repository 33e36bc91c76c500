/*
 * Each frame moves this object to the target's x and y, keeping its own z.
 */
using UnityEngine;

public class CameraFollow2D : MonoBehaviour {

    public Transform target;
    Transform cam;

    // Use this for initialization
    void Start () 
	{
        cam = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
        cam.position = new Vector3(target.position.x, target.position.y, cam.position.z);
	}
}
