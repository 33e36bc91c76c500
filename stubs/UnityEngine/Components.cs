// Stand-in for the Unity engine's UnityEngine API (not the engine): physics, rendering, audio and other
// component and asset data holders. No physics simulation and no drawing.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }
	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, maxAngularVelocity = 7f;
		public bool isKinematic, useGravity = true, useConeFriction;
		public RigidbodyConstraints constraints;

		// Impulse: change = f / mass; VelocityChange: f; Force over one fixed step.
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			float k = mode == ForceMode.VelocityChange ? 1f : mode == ForceMode.Impulse ? 1f / mass
				: mode == ForceMode.Force ? Time.fixedDeltaTime / mass : Time.fixedDeltaTime;
			return isKinematic ? Vector3.zero : f * k;
		}
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity = velocity + Change(force, mode); }
		// No inertia tensor: torque changes the angular velocity like a force changes the velocity.
		// angularVelocity is kept within maxAngularVelocity as the engine does.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			var w = angularVelocity + Change(torque, mode);
			angularVelocity = w.magnitude > maxAngularVelocity ? w.normalized * maxAngularVelocity : w;
		}
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeTorque(new Vector3(x, y, z), mode); }
	}

	public struct JointSpring { public float spring, damper, targetPosition; }

	public class Joint : Component
	{
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}
	public class HingeJoint : Joint
	{
		public JointSpring spring;
		public bool useSpring;
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public PhysicMaterial sharedMaterial;
	}
	public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }

	// A contact the host delivers with OnCollisionEnter/OnCollisionExit.
	public class Collision
	{
		public Collision(GameObject other) { }
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true, castShadows = true, receiveShadows = true;
		public Material sharedMaterial;
		/// <summary>
		/// material gives and sets the very object held in sharedMaterial in this stub, whereas
		/// Unity's Renderer.material makes a copy of the material for this renderer on first
		/// access.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		/// <summary>
		/// RecalculateNormals, RecalculateBounds and Optimize do nothing in this stub, while Unity
		/// recomputes the mesh's normals and bounds.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void Optimize() { }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// mesh is the same object as sharedMesh here, whereas Unity's MeshFilter.mesh makes a copy
		/// of the mesh for this filter on first access.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		// Starting and stopping print, as there is no sound to hear.
		public void Play() { if (!isPlaying) Console.WriteLine("AudioSource " + name + " plays " + (clip == null ? "null" : clip.name)); isPlaying = true; }
		public void Stop() { if (isPlaying) Console.WriteLine("AudioSource " + name + " stops"); isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			Console.WriteLine("PlayClipAtPoint " + (clip == null ? "null" : clip.name) + " at " + position);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public class Animator : Behaviour { }

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
