// Stand-in for the engine: MonoBehaviour (message methods found by name, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awakened;
		internal bool m_Started;
		internal bool m_StartQueued;
		internal MessageTable m_Messages;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
		private List<InvokeTimer> m_Invokes;

		internal MessageTable Messages
		{
			get { return m_Messages ?? (m_Messages = MessageTable.For(GetType())); }
		}

		// ---- lifecycle, called by GameObject and EngineLoop ----

		internal void DoAwake()
		{
			if (m_Awakened)
				return;
			m_Awakened = true;
			EngineLoop.RegisterBehaviour(this);
			Call(Messages.Awake);
		}

		internal void DoEnable()
		{
			if (!m_Started && !m_StartQueued)
			{
				m_StartQueued = true;
				EngineLoop.QueueStart(this);
			}
			Call(Messages.OnEnable);
		}

		internal void DoDisable()
		{
			Call(Messages.OnDisable);
		}

		internal void DoDestroy()
		{
			Call(Messages.OnDestroy);
		}

		internal void DoStart()
		{
			m_StartQueued = false;
			if (m_Started || !IsAlive(this) || !isActiveAndEnabled)
				return;
			m_Started = true;
			Call(Messages.Start);
		}

		internal override void MarkDestroyed()
		{
			StopAllCoroutines();
			m_Invokes = null;
			base.MarkDestroyed();
		}

		// Runs a message method; exceptions are logged, as the engine does, and the loop goes on.
		internal void Call(MethodInfo method)
		{
			if (method == null)
				return;
			try
			{
				if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine)
					StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal bool InvokeMessage(string methodName, object value)
		{
			MethodInfo method = Messages.Find(methodName, value);
			if (method == null)
				return false;
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			try
			{
				if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine && isActiveAndEnabled)
					StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.Find(methodName, value);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)method.Invoke(this, args), methodName);
		}

		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!IsAlive(this) || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine, methodName);
			m_Coroutines.Add(co);
			EngineLoop.AddCoroutine(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in m_Coroutines.ToArray())
			{
				if (co.m_MethodName == methodName)
					co.Stop();
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_Coroutines.ToArray())
				co.Stop();
		}

		// ---- Invoke ----

		private sealed class InvokeTimer
		{
			public string Method;
			public float Due;
			public float Repeat;
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			// Unity throws for a nonzero repeat rate of 0.00001 or less; this stub takes any rate
			// not above zero and fires the method once.
			if (m_Invokes == null)
			{
				m_Invokes = new List<InvokeTimer>();
				EngineLoop.RegisterInvoker(this);
			}
			m_Invokes.Add(new InvokeTimer { Method = methodName, Due = Time.time + time, Repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			m_Invokes?.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			m_Invokes?.RemoveAll(i => i.Method == methodName);
		}

		// Runs the timers that are due; false once this script has none left.
		internal bool RunInvokes(float now)
		{
			if (m_Invokes == null || !IsAlive(this))
				return false;
			foreach (InvokeTimer timer in m_Invokes.ToArray())
			{
				if (timer.Due > now || !m_Invokes.Contains(timer))
					continue;
				if (timer.Repeat > 0f)
					timer.Due += timer.Repeat;
				else
					m_Invokes.Remove(timer);
				if (!InvokeMessage(timer.Method, null))
					Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + timer.Method + " couldn't be called.");
			}
			if (m_Invokes != null && m_Invokes.Count == 0)
			{
				m_Invokes = null;
				return false;
			}
			return m_Invokes != null;
		}
	}

	// The message methods of one script type, found by name along its base classes (private ones too).
	internal sealed class MessageTable
	{
		private static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();

		private readonly Type m_Type;
		private readonly Dictionary<string, MethodInfo[]> m_ByName = new Dictionary<string, MethodInfo[]>();
		public readonly MethodInfo Awake, Start, Update, LateUpdate, FixedUpdate, OnEnable, OnDisable, OnDestroy;

		private MessageTable(Type type)
		{
			m_Type = type;
			Awake = FindNoArgs("Awake");
			Start = FindNoArgs("Start");
			Update = FindNoArgs("Update");
			LateUpdate = FindNoArgs("LateUpdate");
			FixedUpdate = FindNoArgs("FixedUpdate");
			OnEnable = FindNoArgs("OnEnable");
			OnDisable = FindNoArgs("OnDisable");
			OnDestroy = FindNoArgs("OnDestroy");
		}

		public static MessageTable For(Type type)
		{
			lock (s_Tables)
			{
				if (!s_Tables.TryGetValue(type, out MessageTable table))
				{
					table = new MessageTable(type);
					s_Tables[type] = table;
				}
				return table;
			}
		}

		private MethodInfo FindNoArgs(string name)
		{
			foreach (MethodInfo m in Candidates(name))
			{
				if (m.GetParameters().Length == 0)
					return m;
			}
			return null;
		}

		// Methods with this name taking no argument or one, the most derived first.
		private MethodInfo[] Candidates(string name)
		{
			lock (m_ByName)
			{
				if (m_ByName.TryGetValue(name, out MethodInfo[] found))
					return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = m_Type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
							list.Add(m);
					}
				}
				found = list.ToArray();
				m_ByName[name] = found;
				return found;
			}
		}

		// The method a message with this value goes to: one taking the value, else one taking nothing.
		public MethodInfo Find(string name, object value)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Candidates(name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (none == null)
						none = m;
				}
				else if (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value))
					return m;
			}
			return none;
		}
	}
}
