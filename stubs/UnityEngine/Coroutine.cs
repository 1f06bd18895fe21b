// Stand-in for the engine: coroutines and what they wait for (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		private enum Wait { Frame, Seconds, EndOfFrame, Operation, Routine }

		internal readonly MonoBehaviour m_Owner;
		internal readonly string m_MethodName;
		private readonly IEnumerator m_Routine;
		internal bool m_Done;
		private Wait m_Wait;
		private float m_Until;
		private int m_SteppedFrame;
		private AsyncOperation m_Operation;
		private Coroutine m_Waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
		}

		// Runs the routine up to its next yield and records what it waits for.
		internal void Step()
		{
			if (m_Done)
				return;
			m_SteppedFrame = Time.frameCount;
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (m_Done)
				return;
			if (!more)
			{
				Finish();
				return;
			}
			object current = m_Routine.Current;
			m_Wait = Wait.Frame;
			if (current is WaitForSeconds seconds)
			{
				m_Wait = Wait.Seconds;
				m_Until = Time.time + seconds.m_Seconds;
			}
			else if (current is WaitForEndOfFrame)
				m_Wait = Wait.EndOfFrame;
			else if (current is AsyncOperation op)
			{
				m_Wait = Wait.Operation;
				m_Operation = op;
			}
			else if (current is Coroutine other)
				WaitFor(other);
			else if (current is IEnumerator nested)
				WaitFor(m_Owner.StartCoroutine(nested));
		}

		private void WaitFor(Coroutine other)
		{
			if (other == null || other.m_Done)
				return;
			m_Wait = Wait.Routine;
			other.m_Waiter = this;
		}

		private void Finish()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
			Coroutine waiter = m_Waiter;
			m_Waiter = null;
			if (waiter != null && !waiter.m_Done)
				waiter.Step();
		}

		internal void Stop()
		{
			m_Done = true;
			m_Waiter = null;
			m_Owner.m_Coroutines.Remove(this);
		}

		// Steps the routine if what it waits for has come, in the frame phase given.
		internal void Resume(bool endOfFrame)
		{
			if (m_Done)
				return;
			if (endOfFrame)
			{
				if (m_Wait == Wait.EndOfFrame)
					Step();
				return;
			}
			if (m_SteppedFrame >= Time.frameCount)
				return;
			if (m_Wait == Wait.Frame || m_Wait == Wait.Seconds && Time.time >= m_Until || m_Wait == Wait.Operation && m_Operation.isDone)
				Step();
		}
	}
}
