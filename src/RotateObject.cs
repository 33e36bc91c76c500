/*
 * Spins this object every frame at axisSpeed degrees per second.
 */
using UnityEngine;

/// <summary>
///     This will allow us to rotate an object along a local axis
/// </summary>
public class RotateObject : MonoBehaviour
{
   
	// Axis is the vector, and speed is the speed for each axis
	// x = degrees per second in the x axis
	// y = degrees per second in the y axis
	// z = degrees per second in the z axis
	public Vector3 axisSpeed;


	//------------START-----------------------
	//------------Update()--------------------
	//	
	// Update is called once per frame.
	//----------------------------------------
	void Update()
	{
        // Scaling by deltaTime keeps the speed the same at any frame rate, and Rotate's default
        // Space.Self turns the object about its own axes.
        transform.Rotate(axisSpeed * Time.deltaTime);
	}
	//------------END-------------------------

}//End of RotateObject Class
