// Stand-in for Unity's built-in components (not Unity's code): physics state with no simulation,
// audio that plays for its clip's length, and rendering parts that only keep what they are told.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1;
		public bool isKinematic, freezeRotation, detectCollisions = true;
		public RigidbodyConstraints constraints;
		float Per(ForceMode mode) { return mode == ForceMode.Force || mode == ForceMode.Impulse ? 1 / mass : 1; }
		/// <summary>
		/// Every mode changes velocity at once, Force and Impulse divided by mass; Unity scales
		/// Force and Acceleration by the physics time step.
		/// </summary>
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += transform.rotation * force * Per(mode); }
		/// <summary>
		/// Torque is divided by mass here, not by the inertia tensor Unity uses.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += transform.rotation * torque * Per(mode); }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class Collision
	{
		/// <summary>As in Unity, gameObject is the other collider's body owner when it has a Rigidbody.</summary>
		public Collision(GameObject other, Vector3 relativeVelocity)
		{
			collider = other.GetComponent<Collider>();
			var body = other.GetComponentInParent<Rigidbody>();
			gameObject = body != null ? body.gameObject : other;
			this.relativeVelocity = relativeVelocity;
		}
		public GameObject gameObject { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get; private set; }
	}

	public struct WheelFrictionCurve { public float stiffness; }

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque;
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
	}

	public struct RaycastHit { public Vector3 point; }

	public static class Physics
	{
		/// <summary>No physics world: a ray never hits anything.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener { public static float volume = 1; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, spatialBlend;
		double endsAt = -1;
		public bool isPlaying { get { return clip != null && Time.now < endsAt; } }
		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			endsAt = clip == null ? -1 : Time.now + clip.length;
		}
	}

	public sealed class Flare : Object { }
	public sealed class Sprite : Object { }
	public class Material : Object { public Color color = Color.white; }

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Flare flare;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class Camera : Behaviour { }

	public class Animator : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
		/// <summary>
		/// Any name is stored and read back here; Unity warns that an undefined parameter does not
		/// exist.
		/// </summary>
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
	}
}
