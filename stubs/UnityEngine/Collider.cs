// Stand-in for the engine: colliders (each one's shape is its world axis-aligned box) and CharacterController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		private static int s_NextId;
		internal static readonly List<Collider> All = new List<Collider>();

		[NonSerialized]
		internal readonly int physicsId;

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }

		public Collider()
		{
			physicsId = ++s_NextId;
			All.Add(this);
		}

		// Enabled, in an active object, not destroyed.
		internal bool IsLive
		{
			get { return this != null && enabled && gameObject.activeInHierarchy; }
		}

		/// <summary>
		/// Internal here; Unity exposes attachedRigidbody publicly.
		/// </summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get { return ComputeBounds(); }
		}

		internal virtual Bounds ComputeBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		// World box of a local box (center, half extents) under the transform.
		internal Bounds LocalBoxToWorld(Vector3 center, Vector3 extents)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 c = m.MultiplyPoint3x4(center);
			Vector3 e = new Vector3(
				Math.Abs(m.m00) * extents.x + Math.Abs(m.m01) * extents.y + Math.Abs(m.m02) * extents.z,
				Math.Abs(m.m10) * extents.x + Math.Abs(m.m11) * extents.y + Math.Abs(m.m12) * extents.z,
				Math.Abs(m.m20) * extents.x + Math.Abs(m.m21) * extents.y + Math.Abs(m.m22) * extents.z);
			return new Bounds(c, e * 2f);
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Physics.RaycastCollider(this, ray, maxDistance, out hitInfo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds ComputeBounds()
		{
			return LocalBoxToWorld(center, size * 0.5f);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Bounds ComputeBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	// Move sweeps one axis at a time: each axis of the motion stops where the box meets a solid collider.
	public class CharacterController : Collider
	{
		private const float SkinWidth = 0.08f;

		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 velocity { get; private set; }

		internal override Bounds ComputeBounds()
		{
			// An upright capsule: turning around the up axis leaves its box as it is.
			return new Bounds(transform.TransformPoint(center), new Vector3(radius, Math.Max(height * 0.5f, radius), radius) * 2f);
		}

		/// <summary>
		/// Probes a thin strip under the box on every read; Unity instead reports whether the last
		/// Move touched the ground.
		/// </summary>
		public bool isGrounded
		{
			get
			{
				Bounds b = bounds;
				Bounds below = new Bounds();
				below.SetMinMax(new Vector3(b.min.x, b.min.y - SkinWidth, b.min.z), new Vector3(b.max.x, b.min.y + 0.001f, b.max.z));
				foreach (Collider c in Physics.SolidsAgainst(this))
				{
					if (Physics.Overlaps(below, c.bounds, 0f))
						return true;
				}
				return false;
			}
		}

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			bool hitBelow;
			int blocked = Physics.SweepMove(transform, new List<Collider> { this }, Physics.SolidsAgainst(this), motion, out hitBelow);
			CollisionFlags flags = CollisionFlags.None;
			if ((blocked & 5) != 0)
				flags |= CollisionFlags.Sides;
			if ((blocked & 2) != 0)
				flags |= hitBelow ? CollisionFlags.Below : CollisionFlags.Above;
			float dt = Time.deltaTime;
			velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
			return flags;
		}
	}
}
