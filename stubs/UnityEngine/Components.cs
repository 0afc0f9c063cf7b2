// Stand-in for the Unity 4 engine (not Unity itself): bodies, colliders, joints, cameras, audio and
// the animator. Physics is not rebuilt: forces change a body's velocity and each fixed step moves a
// free body by it; collisions and triggers are what the host reports.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }

		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			Vector3 f = transform.rotation * force;
			switch (mode)
			{
				// Velocity changes at once here; Unity stores the force and applies it during its
				// next physics step.
				case ForceMode.Force: velocity += f / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}

		/// <summary>Torque is not simulated.</summary>
		public void AddRelativeTorque(Vector3 torque) { }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { }

		internal static void Step()
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || body.isKinematic) continue;
				// No gravity is applied in this stub, unlike Unity, where a body uses gravity by
				// default.
				body.velocity = body.velocity * Mathf.Clamp01(1f - body.drag * Time.fixedDeltaTime);
				Vector3 move = body.velocity * Time.fixedDeltaTime;
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0;
				body.transform.position = body.transform.position + move;
			}
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class WheelCollider : Collider
	{
		public float brakeTorque;
		/// <summary>Whether the wheel touches the ground, as the host reports it.</summary>
		public bool isGrounded { get; set; }
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public struct JointMotor
	{
		public float targetVelocity;
		public float force;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public class Joint : Component { }

	public class HingeJoint : Joint
	{
		public JointMotor motor;
		public JointSpring spring;
	}

	public class FixedJoint : Joint { }

	public class Camera : Behaviour { }

	public class AudioListener : Behaviour { }

	public class AudioLowPassFilter : Behaviour { }

	public class Animator : Behaviour
	{
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false once a clip that
		/// does not loop has ended.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
