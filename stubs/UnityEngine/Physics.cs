// Stand-in for the engine: Physics (queries against the colliders' world boxes; the fixed step moves bodies and sends trigger and collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;

		private static readonly HashSet<long> s_Ignored = new HashSet<long>();
		private static Dictionary<long, Pair> s_Touching = new Dictionary<long, Pair>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		private struct Pair
		{
			public Collider a;
			public Collider b;
			public bool trigger;
		}

		private static long Key(Collider a, Collider b)
		{
			int x = Math.Min(a.physicsId, b.physicsId), y = Math.Max(a.physicsId, b.physicsId);
			return ((long)x << 32) | (uint)y;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null)
				return;
			if (ignore)
				s_Ignored.Add(Key(collider1, collider2));
			else
				s_Ignored.Remove(Key(collider1, collider2));
		}

		// The live colliders (drops destroyed ones from the registry).
		internal static List<Collider> Live()
		{
			Collider.All.RemoveAll(c => c == null);
			List<Collider> live = new List<Collider>(Collider.All.Count);
			foreach (Collider c in Collider.All)
			{
				if (c.IsLive)
					live.Add(c);
			}
			return live;
		}

		private static bool InMask(Collider c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		// Boxes sharing volume, or within tolerance of touching when tolerance > 0 (strictly overlapping by more than -tolerance when negative).
		internal static bool Overlaps(Bounds a, Bounds b, float tolerance)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x + tolerance && amax.x > bmin.x - tolerance
				&& amin.y < bmax.y + tolerance && amax.y > bmin.y - tolerance
				&& amin.z < bmax.z + tolerance && amax.z > bmin.z - tolerance;
		}

		private static bool CanTouch(Collider a, Collider b)
		{
			if (a == b || s_Ignored.Contains(Key(a, b)))
				return false;
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if (ra != null && ra == rb)
				return false;
			return (ra == null || ra.detectCollisions) && (rb == null || rb.detectCollisions);
		}

		// Solid colliders that the given one can hit.
		internal static List<Collider> SolidsAgainst(Collider self)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in Live())
			{
				if (!c.isTrigger && CanTouch(self, c))
					result.Add(c);
			}
			return result;
		}

		internal static bool RaycastCollider(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// Only the collider's world axis-aligned box is tested, so rotated, round or mesh
			// colliders are hit at their box, unlike Unity, which hits the collider's actual
			// surface.
			Bounds b = c.bounds;
			float d;
			Vector3 n;
			// As in the engine, a ray starting inside a collider does not hit it.
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d, out n) || d > maxDistance)
				return false;
			hit.point = ray.GetPoint(d);
			hit.normal = n;
			hit.distance = d;
			hit.collider = c;
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Live())
			{
				RaycastHit h;
				if (InMask(c, layerMask) && RaycastCollider(c, ray, maxDistance, out h) && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		}

		// Sweeps the capsule's box: a ray from its centre against each box grown by the capsule's half size.
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Bounds shape = CapsuleBox(point1, point2, radius);
			Ray ray = new Ray(shape.center, direction);
			bool found = false;
			foreach (Collider c in Live())
			{
				if (!InMask(c, layerMask))
					continue;
				Bounds b = c.bounds;
				Bounds grown = new Bounds(b.center, b.size + shape.size);
				float d;
				Vector3 n;
				if (grown.Contains(ray.origin) || !grown.IntersectRay(ray, out d, out n) || d > maxDistance || (found && d >= hitInfo.distance))
					continue;
				hitInfo.distance = d;
				hitInfo.normal = n;
				hitInfo.point = b.ClosestPoint(ray.GetPoint(d));
				hitInfo.collider = c;
				found = true;
			}
			return found;
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return CapsuleCast(point1, point2, radius, direction, out hit, maxDistance, layerMask);
		}

		private static Bounds CapsuleBox(Vector3 point1, Vector3 point2, float radius)
		{
			Bounds b = new Bounds();
			Vector3 r = new Vector3(radius, radius, radius);
			b.SetMinMax(Vector3.Min(point1, point2) - r, Vector3.Max(point1, point2) + r);
			return b;
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask = DefaultRaycastLayers)
		{
			// Points about one radius apart along the segment are tested against each collider's
			// box, unlike Unity, which checks the exact capsule against the collider shapes.
			int steps = Math.Max(1, (int)Math.Ceiling((end - start).magnitude / Math.Max(radius, 0.01f)));
			foreach (Collider c in Live())
			{
				if (!InMask(c, layermask))
					continue;
				Bounds b = c.bounds;
				for (int i = 0; i <= steps; i++)
				{
					if (b.SqrDistance(Vector3.Lerp(start, end, (float)i / steps)) <= radius * radius)
						return true;
				}
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in Live())
			{
				// Distance is measured to the collider's box rather than its shape as in Unity, so
				// a sphere that reaches only the box corner of a round collider still returns it.
				if (InMask(c, layerMask) && c.bounds.SqrDistance(position) <= radius * radius)
					result.Add(c);
			}
			return result.ToArray();
		}

		// One fixed step: moves the bodies, then sends OnTriggerEnter/Stay/Exit and OnCollisionEnter.
		public static void Simulate(float dt)
		{
			List<Collider> live = Live();
			Rigidbody.All.RemoveAll(r => r == null);
			foreach (Rigidbody body in Rigidbody.All.ToArray())
			{
				if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy)
					continue;
				body.Integrate(dt, live);
				bool resting = body.velocity.sqrMagnitude < 0.01f && body.angularVelocity.sqrMagnitude < 0.01f;
				body.restTime = resting ? body.restTime + dt : 0f;
			}

			// Only pairs with a body (a Rigidbody or a CharacterController) on one side get messages.
			int n = live.Count;
			Bounds[] boxes = new Bounds[n];
			Rigidbody[] rbs = new Rigidbody[n];
			bool[] isBody = new bool[n];
			for (int i = 0; i < n; i++)
			{
				boxes[i] = live[i].bounds;
				rbs[i] = live[i].attachedRigidbody;
				isBody[i] = rbs[i] != null || live[i] is CharacterController;
			}
			Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
			for (int i = 0; i < n; i++)
			{
				if (!isBody[i])
					continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (isBody[j] && j < i))
						continue;
					Collider a = live[i], b = live[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !IsDynamic(rbs[i]) && !IsDynamic(rbs[j]))
						continue;
					if (!CanTouch(a, b) || !Overlaps(boxes[i], boxes[j], trigger ? 0f : 0.002f))
						continue;
					touching[Key(a, b)] = new Pair { a = a, b = b, trigger = trigger };
				}
			}

			List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> stay = new List<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> exit = new List<KeyValuePair<Collider, Collider>>();
			// Solid pairs only ever get OnCollisionEnter here; unlike Unity, no OnCollisionStay or
			// OnCollisionExit is sent.
			List<Pair> collide = new List<Pair>();
			foreach (KeyValuePair<long, Pair> kv in touching)
			{
				Pair p = kv.Value;
				Pair old;
				bool was = s_Touching.TryGetValue(kv.Key, out old) && old.trigger == p.trigger;
				if (p.trigger)
					(was ? stay : enter).Add(new KeyValuePair<Collider, Collider>(p.a, p.b));
				else if (!was)
					collide.Add(p);
			}
			foreach (KeyValuePair<long, Pair> kv in s_Touching)
			{
				Pair p = kv.Value;
				if (p.trigger && !touching.ContainsKey(kv.Key) && p.a.IsLive && p.b.IsLive)
					exit.Add(new KeyValuePair<Collider, Collider>(p.a, p.b));
			}
			s_Touching = touching;

			foreach (KeyValuePair<Collider, Collider> p in exit)
				SendBoth("OnTriggerExit", p.Key, p.Value, p.Value, p.Key);
			foreach (KeyValuePair<Collider, Collider> p in enter)
				SendBoth("OnTriggerEnter", p.Key, p.Value, p.Value, p.Key);
			foreach (KeyValuePair<Collider, Collider> p in stay)
				SendBoth("OnTriggerStay", p.Key, p.Value, p.Value, p.Key);
			foreach (Pair p in collide)
				SendBoth("OnCollisionEnter", p.a, MakeCollision(p.a, p.b), p.b, MakeCollision(p.b, p.a));
		}

		private static bool IsDynamic(Rigidbody rb)
		{
			return rb != null && !rb.isKinematic;
		}

		// Sends to the collider's object, and to its body's object when that is another one.
		private static void SendBoth(string message, Collider a, object toA, Collider b, object toB)
		{
			Send(message, a, toA);
			Send(message, b, toB);
		}

		private static void Send(string message, Collider c, object arg)
		{
			if (c == null || !c.gameObject.activeInHierarchy)
				return;
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject && rb.gameObject.activeInHierarchy)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// The collision as the owner of self sees it: the normal points from the other box towards self.
		private static Collision MakeCollision(Collider self, Collider other)
		{
			Bounds a = self.bounds, b = other.bounds;
			Vector3 normal = SeparationAxis(a, b, out float depth);
			Bounds overlap = new Bounds();
			overlap.SetMinMax(Vector3.Max(a.min, b.min), Vector3.Min(a.max, b.max));
			Collision collision = new Collision();
			collision.collider = other;
			// A single contact sits at the centre of the two boxes' overlap, unlike Unity, which
			// reports the actual contact points of the shapes.
			collision.contacts = new[] { new ContactPoint { point = overlap.center, normal = normal } };
			return collision;
		}

		// The axis of least overlap of a and b, pointing from b towards a; depth is the overlap along it.
		private static Vector3 SeparationAxis(Bounds a, Bounds b, out float depth)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			depth = float.PositiveInfinity;
			Vector3 normal = Vector3.up;
			for (int i = 0; i < 3; i++)
			{
				float up = bmax[i] - amin[i];
				float down = amax[i] - bmin[i];
				float d = Math.Min(up, down);
				if (d < depth)
				{
					depth = d;
					normal = Vector3.zero;
					normal[i] = up < down ? 1f : -1f;
				}
			}
			return normal;
		}

		// Moves t by motion one axis at a time (y, x, z); each axis stops where one of the own boxes meets a
		// solid box. Returns the blocked axes as bits (1 << axis) and the side hit on y in hitBelow.
		internal static int SweepMove(Transform t, List<Collider> own, List<Collider> solids, Vector3 motion, out bool hitBelow)
		{
			int blocked = 0;
			hitBelow = false;
			foreach (int axis in new[] { 1, 0, 2 })
			{
				float d = motion[axis];
				if (d == 0f)
					continue;
				Vector3 p = t.position;
				p[axis] += d;
				t.position = p;
				float push = 0f;
				foreach (Collider o in own)
				{
					Bounds me = o.bounds;
					foreach (Collider c in solids)
					{
						Bounds other = c.bounds;
						if (!Overlaps(me, other, -1E-4f))
							continue;
						float pen = d > 0f ? me.max[axis] - other.min[axis] : other.max[axis] - me.min[axis];
						// A box that already overlapped the solid is stopped only where the move deepens the overlap.
						Bounds was = me;
						was.center[axis] -= d;
						if (Overlaps(was, other, -1E-4f))
							pen = Depth(me, other, axis) - Depth(was, other, axis);
						push = Math.Max(push, Math.Min(pen, Math.Abs(d)));
					}
				}
				if (push > 0f)
				{
					p[axis] -= Math.Sign(d) * push;
					t.position = p;
					blocked |= 1 << axis;
					if (axis == 1 && d < 0f)
						hitBelow = true;
				}
			}
			return blocked;
		}

		private static float Depth(Bounds a, Bounds b, int axis)
		{
			return Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]);
		}
	}
}
