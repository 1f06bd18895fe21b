// Stand-in for the engine: Animation, AnimationState, AnimationClip, Animator (hold state; nothing moves but a clip's on/off keys).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps clips and named states and switches their flags but plays nothing over time; Animator
	/// only stores the parameters and IK values it is given.
	/// </summary>
	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		// The clip's on/off keys: the child they switch (its path under the animated object) and the state they leave it in.
		public string path { get; set; }
		public bool active { get; set; }
	}

	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}
	}

	public sealed class Animation : Behaviour
	{
		[System.NonSerialized]
		private Dictionary<string, AnimationState> states;

		// The clips this component holds (the engine's serialized clip list; the first is the default).
		public AnimationClip[] animations { get; set; } = new AnimationClip[0];
		public AnimationClip clip { get; set; }

		private Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					if (clip != null)
						AddState(clip);
					foreach (AnimationClip c in animations)
					{
						if (c != null)
							AddState(c);
					}
				}
				return states;
			}
		}

		private void AddState(AnimationClip c)
		{
			if (!states.ContainsKey(c.name))
				states.Add(c.name, new AnimationState { name = c.name, clip = c });
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return States.TryGetValue(name, out state) ? state : null;
			}
		}

		public bool Play()
		{
			AnimationClip c = clip ?? (animations.Length > 0 ? animations[0] : null);
			return c != null && Play(c.name);
		}

		/// <summary>
		/// Time stays 0 and only the clip's on/off key is applied, at once, where Unity plays the
		/// whole clip over time.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			if (target == null)
				return false;
			foreach (AnimationState s in States.Values)
			{
				s.enabled = s == target;
			}
			target.time = 0f;
			Transform child = target.clip.path != null ? transform.Find(target.clip.path) : null;
			if (child != null)
				child.gameObject.SetActive(target.clip.active);
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in States.Values)
			{
				s.time = 0f;
			}
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which samples the animations at their current state.
		/// </summary>
		public void Sample()
		{
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public enum AvatarIKGoal
	{
		LeftFoot,
		RightFoot,
		LeftHand,
		RightHand
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		private readonly HashSet<int> triggers = new HashSet<int>();
		private readonly Vector3[] ikPositions = new Vector3[4];
		private readonly Quaternion[] ikRotations = { Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity };
		private readonly float[] ikPositionWeights = new float[4];
		private readonly float[] ikRotationWeights = new float[4];

		public bool applyRootMotion { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char ch in name)
				{
					h = (h ^ ch) * 16777619;
				}
				return h;
			}
		}

		public void SetFloat(int id, float value) { floats[id] = value; }

		public void SetInteger(int id, int value) { ints[id] = value; }

		public void SetTrigger(int id) { triggers.Add(id); }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

		public Vector3 GetIKPosition(AvatarIKGoal goal) { return ikPositions[(int)goal]; }
		public Quaternion GetIKRotation(AvatarIKGoal goal) { return ikRotations[(int)goal]; }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[(int)goal] = goalPosition; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotations[(int)goal] = goalRotation; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[(int)goal] = value; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[(int)goal] = value; }
	}
}
