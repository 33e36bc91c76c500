/*
 * Drives a physics motorbike with a ragdoll rider from boolean input flags. Input methods such as
 * Accelerates or LeanBacks only set flags. FixedUpdate turns those flags into torque, braking and
 * lean-spring targets, while Update detects flips and reports wheel contact to the timer. The
 * controllable flag gates both loops and is cleared by Killed and Pause(true). Pause, preRotate
 * and postRotate freeze and release the rigidbodies by toggling kinematic and gravity, so each
 * freeze needs its matching release.
 */
using UnityEngine;

public class Bike : MonoBehaviour
{

	public Rigidbody bikeBody;
	public Rigidbody backWheel;
	public Rigidbody frontWheel;
	public bool accelerate;
	public bool brake;
	bool leanLeft;
	bool leanRight;
	public ParticleSystem smoke;
	public float speed = 45f;
	public bool left;
	public Rigidbody playerTorso;
	public Joint[] humanBikeConnectJoints;
	public GameObject[] humanBody;
	public HingeJoint upperleg;
	public GameObject lowerleg;
	public float leanSpeed = 10f;
	public wheelCollisionStay frontWheelStatus;
	public wheelCollisionStay backWheelStatus;
	public HingeJoint[] leanHingeJoints;
	public Timer mtimer;

	JointSpring jointSpringOne;
	JointSpring jointSpringTwo;

	bool controllable;

	Vector3 pauseVelo;
	Vector3 pauseAngul;

	public Rigidbody[] bodyParts;

	public GameObject headFireGameObject;

	float bodyAngle;

	public bool TalkToTimer = true;

	void Start()
	{

		// Caps wheel spin at the same value used as drive torque, so a larger speed both pushes
		// harder and allows faster spin.
		backWheel.maxAngularVelocity = speed;
		frontWheel.maxAngularVelocity = speed;
		backWheel.useConeFriction = false;
		frontWheel.useConeFriction = false;

		// JointSpring is a struct, so these are copies, and every later change must be assigned
		// back to its joint to take effect. The array needs at least two joints.
		jointSpringOne = leanHingeJoints[0].spring;
		jointSpringTwo = leanHingeJoints[1].spring;
	}

	public bool killed = false;

	public void setControllable(bool mcontr)
	{
		controllable = mcontr;
	}

	public bool isControllable()
	{
		return controllable;
	}

	public void secretCollect()
	{
		headFireGameObject.SetActive(true);
	} 

	void Update()
	{
		if (!controllable)
			return;

		// check for flips
		float eulerAngle = transform.localRotation.eulerAngles.z;

		// Maps the angle into (-180, 180], so crossing the ±180 boundary shows up as a jump of
		// nearly 360 between frames.
		if (eulerAngle > 180f)
			eulerAngle -= 360f;

		// A jump of 320 or more means the angle wrapped since the last frame. For example, -170
		// last frame and 170 now gives 340, which is posted as a front flip. The reverse jump is
		// posted as a back flip.
		if (eulerAngle - bodyAngle >= 320f)
			NotificationCenter.DefaultCenter.PostNotification(this, "OnFrontFlip");

		if (bodyAngle - eulerAngle >= 320f)
			NotificationCenter.DefaultCenter.PostNotification(this, "OnBackFlip");
		
		bodyAngle = eulerAngle;

		if(TalkToTimer)
		{
			// Both wheels airborne takes priority over either wheelie. A missing front contact
			// alone is reported as a back wheelie.
			if(!frontWheelStatus.grounded && !backWheelStatus.grounded)
			{
				mtimer.setState(GlobalVar.STATE_INAIR);
			}
			else if(!frontWheelStatus.grounded)
			{
				mtimer.setState(GlobalVar.STATE_BACKWHEELIE);
			}
			else if(!backWheelStatus.grounded)
			{
				mtimer.setState(GlobalVar.STATE_FRONTWHEELIE);
			}
			else
			{
				mtimer.setState(GlobalVar.STATE_NONE);
			}
		}
	}

	void FixedUpdate()
	{
		if (!controllable)
			return;

		if (accelerate)
		{
			if (!left)
				backWheel.AddRelativeTorque(new Vector3(0, 0, -speed), ForceMode.Impulse);
			else
				backWheel.AddRelativeTorque(new Vector3(0, 0, -speed), ForceMode.Impulse);
			
			smoke.emissionRate = 60f;
		}
		else
		{
			smoke.emissionRate = 20f;
		}

		if (brake)
		{
			// Braking stops wheel spin on every physics step while held. Linear velocity is zeroed
			// only on wheels touching ground, so a bike braking in the air still falls.
			backWheel.angularVelocity = Vector3.zero;
			frontWheel.angularVelocity = Vector3.zero;
			if (frontWheelStatus.grounded)
				frontWheel.velocity = Vector3.zero;
			if (backWheelStatus.grounded)
				backWheel.velocity = Vector3.zero;
		}

		// When both lean inputs are held, right is dropped so left wins.
		if (leanLeft && leanRight)
			leanRight = false;

		if (leanLeft)
		{
			// The left flag mirrors the lean by swapping the two spring targets and the torque
			// direction.
			if (!left)
			{
				jointSpringOne.targetPosition = -120f;
				jointSpringTwo.targetPosition = 5f;
				leanHingeJoints[0].spring = jointSpringOne;
				leanHingeJoints[1].spring = jointSpringTwo;

				// Impulse torque on this object's own Rigidbody turns the whole bike, while the
				// springs pose the rider.
				rigidbody.AddRelativeTorque(0, 0, -leanSpeed, ForceMode.Impulse);
			}
			else
			{
				jointSpringOne.targetPosition = 90f;
				jointSpringTwo.targetPosition = -10f;
				leanHingeJoints[0].spring = jointSpringOne;
				leanHingeJoints[1].spring = jointSpringTwo;

				rigidbody.AddRelativeTorque(0, 0, leanSpeed, ForceMode.Impulse);
			}
		}
		else if (leanRight)
		{
			if (!left)
			{
				jointSpringOne.targetPosition = 90f;
				jointSpringTwo.targetPosition = -10f;
				leanHingeJoints[0].spring = jointSpringOne;
				leanHingeJoints[1].spring = jointSpringTwo;

				rigidbody.AddRelativeTorque(0, 0, leanSpeed, ForceMode.Impulse);
			}
			else
			{
				jointSpringOne.targetPosition = -120f;
				jointSpringTwo.targetPosition = 5f;
				leanHingeJoints[0].spring = jointSpringOne;
				leanHingeJoints[1].spring = jointSpringTwo;

				rigidbody.AddRelativeTorque(0, 0, -leanSpeed, ForceMode.Impulse);
			}
		}
		else
		{
			jointSpringOne.targetPosition = 0f;
			jointSpringTwo.targetPosition = 0f;
			leanHingeJoints[0].spring = jointSpringOne;
			leanHingeJoints[1].spring = jointSpringTwo;
		}
	}

	public void Brakes()
	{
		brake = true;
		accelerate = false;
	}

	public void StopBrakes()
	{
		brake = false;
	}

	public void Accelerates()
	{
		brake = false;
		accelerate = true;
	}

	public void StopAccelerates()
	{
		accelerate = false;
	}

	/// <summary>
	/// Turns the rider into a free ragdoll. It switches off the springs, makes the bike-to-rider
	/// joints break under almost any load, makes the body parts dynamic with gravity, then spins
	/// and kicks the torso upward.
	/// </summary>
	public void Killed()
	{
		killed = true;
		controllable = false;

		HingeJoint[] lowerLegJoints = lowerleg.GetComponents<HingeJoint>();

		for (int i = 0; i < lowerLegJoints.Length; i++)
		{
			lowerLegJoints[i].useSpring = false;
		}

		for (int i = 0; i < humanBikeConnectJoints.Length; i++)
		{
			humanBikeConnectJoints[i].breakForce = 0.01f;
			humanBikeConnectJoints[i].breakTorque = 0.01f;
		}

		upperleg.useSpring = false;

		for (int i = 0; i < humanBody.Length; i++)
		{
			humanBody[i].SetActive(true);
		}

		foreach (Rigidbody rb in bodyParts)
		{
			rb.isKinematic = false;
			rb.useGravity = true;
		}

		playerTorso.AddRelativeTorque(new Vector3(0, 0, 100f), ForceMode.Impulse);
		playerTorso.AddForce(new Vector3(0, 40f, 0),ForceMode.Impulse);
	}

	/// <summary>
	/// Leaves a neutral pose by clearing the ground flags, hiding the head effect, and resetting
	/// the lean springs and lean input.
	/// </summary>
	public void WillChanging()
	{
		frontWheelStatus.grounded = false;
		backWheelStatus.grounded = false;

		headFireGameObject.SetActive(false);

		preresetAssPosition();

		leanLeft = false;
		leanRight = false;
	}

	public void Pause(bool isPause)
	{

		if (isPause)
		{
			controllable = false;
			// Only the bike body's velocities are saved, so the wheels resume with zero spin.
			pauseVelo = bikeBody.velocity;
			pauseAngul = bikeBody.angularVelocity;

			foreach (Rigidbody rb in bodyParts)
			{
				rb.isKinematic = true;
			}
			
			bikeBody.useGravity = false;
			bikeBody.isKinematic = true;

			frontWheel.useGravity = false;
			frontWheel.angularVelocity = Vector3.zero;
			frontWheel.isKinematic = true;

			backWheel.useGravity = false;
			backWheel.angularVelocity = Vector3.zero;
			backWheel.isKinematic = true;
		}
		else
		{
			foreach (Rigidbody rb in bodyParts)
			{
				rb.isKinematic = false;
			}
			
			frontWheel.isKinematic = false;
			frontWheel.useGravity = true;


			backWheel.isKinematic = false;
			backWheel.useGravity = true;

			bikeBody.isKinematic = false;
			bikeBody.useGravity = true;
			bikeBody.velocity = pauseVelo;
			bikeBody.angularVelocity = pauseAngul;

			controllable = true;
		}
	}

	public void postAssPosition()
	{
		if (left)
		{
			playerTorso.gameObject.transform.localPosition = new Vector3(-0.4195986f, 0.9441822f, 0.1f);
		}
		else
		{
			playerTorso.gameObject.transform.localPosition = new Vector3(-0.4195986f, 0.9441822f, -0.1f);
		}
	}

	public void preresetAssPosition()
	{
		jointSpringOne.targetPosition = 0f;
		jointSpringTwo.targetPosition = 0f;
		leanHingeJoints[0].spring = jointSpringOne;
		leanHingeJoints[1].spring = jointSpringTwo;
	}

	public void LeanBacks()
	{
		leanLeft = true;
	}

	public void LeanBackEnds()
	{
		leanLeft = false;
	}

	public void LeanForwards()
	{
		leanRight = true;
	}

	public void LeanForwardEnds()
	{
		leanRight = false;
	}

	/// <summary>
	/// Freezes the bike and wheels in place, and postRotate is the matching release.
	/// </summary>
	public void preRotate()
	{
		bikeBody.velocity = Vector3.zero;
		bikeBody.useGravity = false;
		bikeBody.isKinematic = true;

		frontWheel.useGravity = false;
		frontWheel.angularVelocity = Vector3.zero;
		frontWheel.isKinematic = true;

		backWheel.useGravity = false;
		backWheel.angularVelocity = Vector3.zero;
		backWheel.isKinematic = true;
	}

	public void postRotate(Vector3 backwheeltpos, Vector3 frontwheeltpos, Vector3 bodytempvelo, Vector3 bodytempangular, bool started)
	{

		// When started is false, the wheels trade places, the back wheel moving to the given front
		// position and the front wheel to the back position, and the saved body motion is
		// restored. Otherwise the bike is released from rest.
		if (!started)
		{
			backWheel.transform.position = frontwheeltpos;
			frontWheel.transform.position = backwheeltpos;
		}
		
		frontWheel.isKinematic = false;
		frontWheel.useGravity = true;
		
		
		backWheel.isKinematic = false;
		backWheel.useGravity = true;
		
		bikeBody.isKinematic = false;
		bikeBody.useGravity = true;


		if (!started)
		{
			bikeBody.velocity = bodytempvelo;
			bikeBody.angularVelocity = bodytempangular;
		}

	}

}
