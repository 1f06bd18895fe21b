// Stand-in for the engine: Rigidbody, Collision, ContactPoint and joints (bodies integrate velocity and gravity; joints hold data).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> All = new List<Rigidbody>();

		[NonSerialized]
		private Vector3 velocity_;
		[NonSerialized]
		private Vector3 pendingAcceleration;
		[NonSerialized]
		internal float restTime;

		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		[field: NonSerialized]
		public Vector3 angularVelocity { get; set; }

		public Rigidbody()
		{
			All.Add(this);
		}

		public Vector3 velocity
		{
			get { return velocity_; }
			set
			{
				velocity_ = value;
				restTime = 0f;
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set
			{
				transform.position = value;
				restTime = 0f;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			restTime = 0f;
			switch (mode)
			{
				case ForceMode.Force: pendingAcceleration += force / mass; break;
				case ForceMode.Acceleration: pendingAcceleration += force; break;
				case ForceMode.Impulse: velocity_ += force / mass; break;
				case ForceMode.VelocityChange: velocity_ += force; break;
			}
		}

		// The inertia is taken as the mass about every axis.
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			restTime = 0f;
			float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1f;
			float m = mode == ForceMode.Force || mode == ForceMode.Impulse ? mass : 1f;
			angularVelocity = Vector3.ClampMagnitude(angularVelocity + torque * (dt / m), MaxAngularVelocity);
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			AddTorque(transform.rotation * torque, mode);
		}

		// Resting (almost no motion) for a while.
		public bool IsSleeping()
		{
			// Sleep is only reported here: a resting body still integrates every step, whereas
			// Unity stops simulating a sleeping body until something wakes it.
			return restTime >= 0.3f;
		}

		internal const float MaxAngularVelocity = 7f;

		internal void Integrate(float dt, List<Collider> live)
		{
			Vector3 v = velocity_ + pendingAcceleration * dt;
			if (useGravity)
				v += Physics.gravity * dt;
			pendingAcceleration = Vector3.zero;
			angularVelocity *= 1f / (1f + 0.05f * dt);
			List<Collider> own = new List<Collider>();
			List<Collider> solids = new List<Collider>();
			if (detectCollisions)
			{
				foreach (Collider c in live)
				{
					if (!c.isTrigger && c.attachedRigidbody == this)
						own.Add(c);
				}
				if (own.Count > 0)
					solids = Physics.SolidsAgainst(own[0]);
			}
			bool hitBelow;
			int blocked = Physics.SweepMove(transform, own, solids, v * dt, out hitBelow);
			for (int axis = 0; axis < 3; axis++)
			{
				if ((blocked & (1 << axis)) != 0)
					v[axis] = 0f;
			}
			if (hitBelow)
			{
				// Sliding friction on the floor (dynamic friction 0.6).
				Vector3 tangent = new Vector3(v.x, 0f, v.z);
				float speed = tangent.magnitude;
				float slow = 0.6f * Physics.gravity.magnitude * dt;
				v -= speed > slow ? tangent * (slow / speed) : tangent;
				angularVelocity *= Math.Max(0f, 1f - 5f * dt);
			}
			velocity_ = v;
			Vector3 w = angularVelocity;
			if (w.sqrMagnitude > 1E-10f)
				transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}
	}

	public struct SoftJointLimit
	{
		public float limit { get; set; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 axis { get; set; } = Vector3.right;
		public Vector3 connectedAnchor { get; set; }
	}

	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis { get; set; } = Vector3.up;
		public SoftJointLimit lowTwistLimit { get; set; }
		public SoftJointLimit highTwistLimit { get; set; }
		public SoftJointLimit swing1Limit { get; set; }
	}
}
